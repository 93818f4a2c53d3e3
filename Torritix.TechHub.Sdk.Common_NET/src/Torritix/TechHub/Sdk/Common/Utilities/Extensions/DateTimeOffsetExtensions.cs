using System.Globalization;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class DateTimeOffsetExtensions
{
    /// <summary>
    /// Both ends are inclusive. If from is later than to, the result is always false.
    /// </summary>
    public static bool Between(this in DateTimeOffset o, DateTimeOffset from, DateTimeOffset to) =>
        o >= from && o <= to;

    /// <summary>
    /// Both ends are excluded, so a value equal to either end gives false.
    /// </summary>
    public static bool StrictlyBetween(this in DateTimeOffset o, DateTimeOffset from, DateTimeOffset to) =>
        o > from && o < to;

    /// <summary>
    ///     Returns whether a <see cref="DateTimeOffset" /> instance has a zero offset (i.e. represents a time in UTC).
    /// </summary>
    public static bool IsUtc(this DateTimeOffset o) => o.Offset == TimeSpan.Zero;

    /// <summary>
    ///     Creates a <see cref="DateTimeOffset" /> instance from a string, and ensures that it has a zero-offset.
    /// </summary>
    /// <param name="s">The string from which to parse the time.</param>
    /// <exception cref="NotSupportedException">If it is not a UTC time.</exception>
    public static DateTimeOffset ParseToUtcTime(this string s)
    {
        // Throws for null, for text that cannot be parsed and for a non-zero offset alike. The
        // message cannot tell these cases apart.
        if (!TryParseToUtcTime(s, out var result)) throw new NotSupportedException((s == null ? "A null string" : $@"""{s}""") + " is not a UTC time!");
        return result;
    }

    /// <summary>
    ///     Creates a <see cref="DateTimeOffset" /> from a string, and ensures that it has a zero-offset, returning a boolean.
    /// </summary>
    /// <param name="s">The string from which to parse the time.</param>
    /// <param name="dto">The DateTimeOffset to set the value on if the value is valid, otherwise it won't be changed at all.</param>
    /// <returns>A boolean denoting whether this parsing succeeded or not.</returns>
    public static bool TryParseToUtcTime(string? s, out DateTimeOffset dto) =>
        DateTimeOffset.TryParse(s,
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.AssumeUniversal,
                                out dto) && dto.IsUtc();
}
