/*
 * Converts strings and Unix timestamps to UTC DateTime values. Failures are never thrown to the
 * caller; they yield default(DateTime) instead. String conversion tries a fixed chain of parsers
 * in order: invariant culture, then current culture, then the WMI CIM datetime format. Each parser
 * is attempted only after the previous one has failed.
 */
using System.Globalization;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

[SupportedOSPlatform("windows")]
public static class DateTimeExtensions
{
    private delegate DateTime DateTimeConverter(string dateTimeStr);

    private static DateTime ConvertToUtcDateTimeImpl(string source, params DateTimeConverter[] funcs)
    {
        DateTime dateTime;

        try
        {
            dateTime = funcs[0](source);
            dateTime = dateTime.ToUniversalTime();
        }
        catch (FormatException)
        {
            // A FormatException retries with the rest of the chain. Once every converter has
            // thrown FormatException the array is empty, funcs[0] throws IndexOutOfRangeException,
            // and the bare catch below returns default.
            dateTime = ConvertToUtcDateTimeImpl(source, funcs[1..]);
        }
        catch
        {
            // Any exception other than FormatException stops the chain at once, without trying the
            // remaining converters.
            dateTime = default;
        }

        return dateTime;
    }

    public static DateTime ConvertToUtcDateTime(this string source)
    {
        static DateTime ParseDateTimeByInvariantCulture(string dateTimeStr) =>
            DateTime.Parse(dateTimeStr, CultureInfo.InvariantCulture);

        static DateTime ParseDateTimeByCurrentCulture(string dateTimeStr) =>
            DateTime.Parse(dateTimeStr, CultureInfo.CurrentCulture);

        static DateTime ParseCIMDateTimeToDateTime(string cimDateTimeStr) =>
            ManagementDateTimeConverter.ToDateTime(cimDateTimeStr);

        var str = source;
        var converters = new DateTimeConverter[]
        {
            static (string dateTimeStr) => ParseDateTimeByInvariantCulture(dateTimeStr),
            static (string dateTimeStr) => ParseDateTimeByCurrentCulture(dateTimeStr),
            static (string cimDateTimeStr) => ParseCIMDateTimeToDateTime(cimDateTimeStr)
        };

        return ConvertToUtcDateTimeImpl(str, converters);
    }

    public static DateTime UnixTimestampToUtcDateTime(this ulong unixTime)
    {
        try
        {
            DateTime dtDateTime = new(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            // For example, 86400 gives 86400 × 10,000,000 ticks, which is 1970-01-02 00:00 UTC. A
            // result beyond DateTime.MaxValue throws and falls through to default.
            long ticks = (long)unixTime * TimeSpan.TicksPerSecond;
            return new DateTime(dtDateTime.Ticks + ticks, DateTimeKind.Utc);
        }
        catch (Exception)
        {
            return default;
        }
    }
}
