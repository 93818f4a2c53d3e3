/*
 * Holds a fixed start and end pair whose order the constructor checks, with a derived Duration and
 * copies of the range converted to UTC or local time; Newtonsoft.Json deserializes it through that
 * same checked constructor.
 */
using Newtonsoft.Json;

namespace Torritix.TechHub.Common
{

    [Serializable]
    public class TimeRange
    {
        [JsonConstructor]
        public TimeRange(DateTimeOffset start, DateTimeOffset end)
        {
            // Equal start and end are allowed and give a zero Duration; only a start after the end
            // throws.
            if (start > end)
            {
                throw new ArgumentException($"Start time ({start}) cannot be greater than end time ({end})");
            }
            Start = start;
            End = end;
        }
        public static TimeRange Since(DateTimeOffset start)
        {
            return new TimeRange(start, DateTimeOffset.Now);
        }
        public DateTimeOffset Start { get; }
        public DateTimeOffset End { get; }
        public TimeSpan Duration { get { return End - Start; } }

        public TimeRange ToUniversalTime()
        {
            return new TimeRange(Start.ToUniversalTime(), End.ToUniversalTime());
        }
        public TimeRange ToLocalTime()
        {
            return new TimeRange(Start.ToLocalTime(), End.ToLocalTime());
        }
    }
}
