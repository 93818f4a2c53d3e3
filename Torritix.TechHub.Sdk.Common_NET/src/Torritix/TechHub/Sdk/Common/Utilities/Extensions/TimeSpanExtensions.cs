/*
 * Truncates a TimeSpan toward zero at the chosen unit. For example, 2.9 hours at Hours precision
 * becomes 2 hours, and -1.5 hours becomes -1 hour. Any other precision value returns the interval
 * unchanged.
 */
namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions
{
    public static class TimeSpanExtensions
    {
        public static TimeSpan ToPrecision(this TimeSpan interval, TimeSpanPrecision precision) =>
        precision switch
        {
            TimeSpanPrecision.Days => TimeSpan.FromDays((int)interval.TotalDays),
            TimeSpanPrecision.Hours => TimeSpan.FromHours((int)interval.TotalHours),
            TimeSpanPrecision.Minutes => TimeSpan.FromMinutes((int)interval.TotalMinutes),
            TimeSpanPrecision.Seconds => TimeSpan.FromSeconds((int)interval.TotalSeconds),
            _ => interval
        };
    }
}
