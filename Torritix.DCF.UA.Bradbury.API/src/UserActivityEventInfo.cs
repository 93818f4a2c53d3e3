using System;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// A user activity that started or ended.
    /// </summary>
    public class UserActivityEventInfo : EventArgs
    {
        public ActivityType ActivityType { get; set; }

        public string ActivityStatus { get; set; }
    }
}
