/*
 * Reads the system clock on each call, giving local time, UTC time, or the local zone offset.
 */
namespace Torritix.TechHub.Common
{
    public class TimeManager : ITimeManager
    {
        public DateTimeOffset GetCurrentTime()
        {
            return DateTimeOffset.Now;
        }
        public DateTimeOffset GetCurrentUtcTime()
        {
            return DateTimeOffset.UtcNow;
        }

        public TimeSpan GetTimeZoneOffset()
        {
            return GetCurrentTime().Offset;
        }
    }
}
