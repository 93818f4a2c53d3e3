using System.Globalization;

namespace Torritix.TechHub.Common;

/// <summary>
/// Reads the date and time strings of firmware and JSON records in whichever form they come: the
/// invariant culture's form first, then the machine's own.
/// </summary>
public static class FlexibleDateTimeParser
{
    public static bool TryParse(string? text, out DateTime value) =>
        DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value)
        || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out value);

    public static DateTime Parse(string text) =>
        TryParse(text, out var value) ? value : throw new FormatException($"'{text}' is not a date and time.");
}
