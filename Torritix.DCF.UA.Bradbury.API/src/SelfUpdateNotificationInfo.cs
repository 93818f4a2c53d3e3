using System;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The update service's notice that a registered component has an update of its own.
    /// </summary>
    public class SelfUpdateNotificationInfo : EventArgs
    {
        public string ComponentId { get; set; }

        public string Status { get; set; }
    }
}
