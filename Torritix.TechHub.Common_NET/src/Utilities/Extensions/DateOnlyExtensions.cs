using System;

namespace Torritix.TechHub.Common.Utilities.Extensions {
    /// <summary>
    /// Adds helpful code for working with <see cref="DateOnly"/> objects.
    /// </summary>
    public static class DateOnlyExtensions {
        /// <summary>
        /// Gets a <see cref="DateTimeOffset"/> for midnight in UTC on the
        /// given <see cref="DateOnly"/>.
        /// </summary>
        /// <param name="date">The date to use when creating the
        /// DateTimeOffset</param>
        /// <returns>
        /// A new <see cref="DateTimeOffset"/> instance representing midnight on the
        /// given date.
        /// </returns>
        public static DateTimeOffset ToUtcMidnight(this DateOnly date) {
            // Zero offset, so the value is midnight UTC. This is the same instant as
            // ToDateTimeOffsetUtc(date).
            return new DateTimeOffset(date.Year, date.Month, date.Day,
                0, 0, 0  ,
                TimeSpan.Zero
            );
        }

        /// <summary>
        /// Gets a <see cref="DateTimeOffset"/> for the given time in UTC.
        /// </summary>
        public static DateTimeOffset ToDateTimeOffsetUtc(this DateOnly date, TimeOnly time) {
            return date.ToDateTimeOffset(time, TimeSpan.Zero);
        }

        /// <summary>
        /// Gets a <see cref="DateTimeOffset"/> for the given date in UTC.
        /// </summary>
        public static DateTimeOffset ToDateTimeOffsetUtc(this DateOnly date) {
            return date.ToDateTimeOffset(TimeSpan.Zero);
        }

        public static DateTimeOffset ToDateTimeOffset(this DateOnly date, TimeOnly time, TimeSpan offset) {
            // Only whole milliseconds of the time are kept. For example, 10:15:30.1234567 becomes
            // 10:15:30.123.
            return new(
                date.Year, date.Month, date.Day,
                time.Hour, time.Minute, time.Second, time.Millisecond,
                offset
            );
        }

        public static DateTimeOffset ToDateTimeOffset(this DateOnly date, TimeSpan offset) {
            // The DateTimeOffset constructor throws ArgumentException if the offset is not whole
            // minutes or lies outside plus or minus 14 hours.
            return new(
                date.Year, date.Month, date.Day,
                0, 0, 0,
                offset
            );
        }

        /// <summary>
        /// Gets a <see cref="DateTimeOffset"/> for midnight on the
        /// given <see cref="DateOnly"/>.
        /// </summary>
        /// <returns>
        /// A new <see cref="DateTimeOffset"/> instance representing midnight on the
        /// given date.
        /// </returns>
        public static DateTimeOffset ToLocalMidnight(
                this DateOnly date, TimeSpan localOffset) {
            // Gives the same result as ToDateTimeOffset(date, localOffset), with the same offset
            // limits.
            return new DateTimeOffset(date.Year, date.Month, date.Day,
                0, 0, 0,
                localOffset);
        }
    }
}
