using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Common.Utilities.Extensions {
    /// <summary>
    /// Adds helpful code for working with <see cref="DateTimeOffset"/>
    /// objects.
    /// </summary>
    public static class DateTimeOffsetExtensions {
        /// <summary>
        /// Gets an enumerable that represents all the <see cref="DateOnly"/>s
        /// contained in the given start and end parameters, inclusive.
        /// </summary>
        /// <param name="start">
        /// An object representing the first day in the results.
        /// </param>
        /// <param name="end">
        /// An object that represents the last day in the results.
        /// </param>
        /// <returns>
        /// An <see cref="IEnumerable{T}"/> which contains all the
        /// <see cref="DateOnly"/> values between the given parameters,
        /// inclusive.
        /// </returns>
        public static IEnumerable<DateOnly> DayRangeInclusive(
                this DateTimeOffset start, DateTimeOffset end) {
            // Equal endpoints also throw, even though they fall on one calendar day.
            if (start >= end) {
                throw new ArgumentException(
                    $"{end} happens before {start}!");
            }

            List<DateOnly> output = [];

            // Each date comes from its value's own offset, with no conversion. So start 22:00
            // +00:00 on day D and end 00:30 +02:00 on day D+1 are only 30 minutes apart, yet both
            // days are returned.
            DateOnly currentDate = start.ToDateOnly();
            DateOnly endDate = end.ToDateOnly();

            // Both end days are included. 10:00 on day D to 09:00 on day D+2 gives D, D+1 and D+2.
            while (currentDate <= endDate) {
                output.Add(currentDate);
                currentDate = currentDate.AddDays(1);
            }

            return output;
        }

        /// <summary>
        /// Gets an enumerable that represents all the <see cref="DateOnly"/>s
        /// contained in the given start and end parameters, exclusive.
        /// </summary>
        /// <param name="start">
        /// An object representing the first day in the results.
        /// </param>
        /// <param name="end">
        /// An object that represents the last day in the results.
        /// </param>
        /// <returns>
        /// an <see cref="IEnumerable{T}"/> which contains all the
        /// <see cref="DateOnly"/> values between the given parameters,
        /// exclusive.
        /// </returns>
        public static IEnumerable<DateOnly> DayRangeExclusive(
                this DateTimeOffset start, DateTimeOffset end) {
            if (start >= end) {
                throw new ArgumentException(
                    $"{end} happens before {start}!");
            }

            List<DateOnly> output = [];

            // Both end days are left out. Day D to day D+3 gives D+1 and D+2, and adjacent days
            // give an empty list.
            for (DateOnly i = start.ToDateOnly().AddDays(1);
                    i < end.ToDateOnly(); i = i.AddDays(1)) {
                output.Add(i);
            }

            return output;
        }

        /// <summary>
        /// Gets an enumerable that represents all the days between this
        /// <see cref="DateTimeOffset"/> and the given parameter, inclusive.
        /// </summary>
        /// <param name="start_">
        /// The first time in the enumerable.
        /// </param>
        /// <param name="end_">
        /// The end time in the enumerable. The times of each given item will be
        /// adjust to be in the same time zone as this method's caller, but will
        /// represent the same point in actual time.
        /// </param>
        /// <returns>
        /// An <see cref="IEnumerable{T}"/> which contains the day boundaries of
        /// all the days between this object and the given one.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Note to tester folks: text the edge case where this object was
        /// captured using one time zone, and we step across days in that time
        /// zone, as well as when the given input and this object use different
        /// time zones, and when this object has a non-zero seconds value, and
        /// when this object and the parameter are both midnight on the same
        /// day and when this object and the parameter are the same object.
        /// </para>
        /// <para>
        /// Be certain as well to test when the actual UTC time is midnight in
        /// addition to midnight in any of the preceding test cases.
        /// </para>
        /// </remarks>
        public static IEnumerable<
            (DateTimeOffset Start, DateTimeOffset End, bool IsFullDay)
        > GetDaysTill(
                this DateTimeOffset start_, DateTimeOffset end_) {
            // Both values are moved to the machine's local zone so that day boundaries follow the
            // local clock.
            DateTimeOffset start = start_.ToLocalTime();
            DateTimeOffset end = end_.ToLocalTime();
            // Every midnight below is built with the end's offset. If the local offset differs at
            // the start, the start's midnight is measured with the end's offset, as the block
            // comment below assumes.
            TimeSpan localTimeOffset = end.Offset;

            DateTimeOffset ToLocalDateTime(DateOnly date) {
                return date.ToDateTimeOffset(localTimeOffset);
            }

            List<(DateTimeOffset, DateTimeOffset, bool)> intervals = [];

            // Unlike the DayRange methods, an empty or reversed span returns an empty list instead
            // of throwing.
            if (start >= end) {
                return intervals;
            }

            DateOnly currDate = start.ToDateOnly();
            // A start after local midnight begins with a partial day. Start 09:30 and end 14:00 on
            // the same day give only (09:30, 14:00, false).
            if (start > ToLocalDateTime(currDate)) {
                DateOnly tomorrow = currDate.AddDays(1);
                DateTimeOffset tomorrowBegins = ToLocalDateTime(tomorrow);
                if (end < tomorrowBegins) {
                    intervals.Add((start, end, false));
                    return intervals;
                }

                // The partial piece ends at the next midnight, which is also where the first full
                // day starts. Pieces meet end to end with no gap or overlap.
                intervals.Add((start, tomorrowBegins, false));
                currDate = tomorrow;
            }

            /*
             * Regarding edge cases, the goal for this code was to assume that
             * all dates provided can be expressed using the given time zone
             * offset, even if the real world didn't use those offsets on those
             * days. In other words, if both endpoints use an offset of 0
             * (midnight) and the local time zone does a daylight savings have
             * forward, this code will still calculate a day as defined by 0 UTC
             * offsets as being 24 hours long.
             */

            // now we want to go from today at local midnight, up to the
            // day of the end time
            DateOnly finalFullDay = end.ToDateOnly();
            // Each full day runs from midnight to the next midnight and is flagged true. Start
            // 09:30 on day D and end 14:00 on day D+2 give (D 09:30, D+1 00:00, false), the full
            // day D+1, then (D+2 00:00, D+2 14:00, false).
            while (currDate < finalFullDay) {
                DateOnly next = currDate.AddDays(1);
                intervals.Add((
                    ToLocalDateTime(currDate),
                    ToLocalDateTime(next),
                    true
                ));
                currDate = next;
            }

            // if the end is not midnight, we need to add an extra period.
            // If we _don't_ have a midnight day start in our list, and the
            // current date doesn't equal the final full day, this code will do
            // the right thing because we're going to be doing a comparison
            // discovering that the midnight time at which currDate starts is
            // earlier than the end time
            DateTimeOffset finalMidnight = ToLocalDateTime(finalFullDay);
            // An end exactly at midnight adds no trailing zero-length piece.
            if (currDate == finalFullDay && end > finalMidnight) {
                intervals.Add((finalMidnight, end, false));
            }

            return intervals;
        }


        /// <summary>
        /// Converts the given <see cref="DateTimeOffset"/> to its date part.
        /// </summary>
        /// <param name="dto">The date time offset to convert</param>
        /// <returns>
        /// The date part of the value, discarding the time and time zone
        /// offset components..
        /// </returns>
        public static DateOnly ToDateOnly(this DateTimeOffset dto) {
            // Year, month and day are read in the value's own offset, not UTC, so one instant can
            // give different dates under different offsets.
            return new DateOnly(dto.Year, dto.Month, dto.Day);
        }

        /// <summary>
        /// Gets the local UTC offset for this <see cref="DateTimeOffset"/>.
        /// </summary>
        /// <param name="dto">
        /// The <see cref="DateTimeOffset"/> value whose local offset to return
        /// </param>
        /// <returns>
        /// A <see cref="TimeSpan"/> that indicates the time difference between
        /// the UTC time and the local time.
        /// </returns>
        public static TimeSpan GetLocalUtcOffset(this DateTimeOffset dto) {
            // The offset comes from the local zone's rules at that instant and can differ from
            // dto.Offset.
            return TimeZoneInfo.Local.GetUtcOffset(dto);
        }
    }
}
