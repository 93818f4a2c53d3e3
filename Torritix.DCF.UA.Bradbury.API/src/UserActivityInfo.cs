namespace Torritix.DCF.UA.Bradbury.API.Models
{
    public class UserActivityInfo
    {
        public bool IsUserActivityInProgress { get; set; }

        public ActivityType ActivityType { get; set; }
    }
}
