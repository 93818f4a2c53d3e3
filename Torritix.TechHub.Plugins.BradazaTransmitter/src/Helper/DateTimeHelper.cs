/*
 * Formats the current local time, or a given DateTimeOffset, with one invariant-culture pattern
 * that includes the UTC offset.
 */
using System.Globalization;

namespace Torritix.TechHub.Plugins.Helper;

public static class DateTimeHelper
{
    /// <summary>
    /// FFF drops trailing zero digits of the milliseconds.
    /// </summary>
    private static readonly string _dateTimeOffsetFormat = "yyyy-MM-dd'T'HH:mm:ss.FFFzzz";
    public static string FormattedInvariantCultureNow => DateTime.Now.ToString(_dateTimeOffsetFormat, CultureInfo.InvariantCulture);

    public static string GetDateTimeOffsetString(DateTimeOffset dateTimeOffset)
    {
        return dateTimeOffset.ToString(_dateTimeOffsetFormat, CultureInfo.InvariantCulture);
    }
}
