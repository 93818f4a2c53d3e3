using Torritix.DTM.Workflow.Polymorfic;

namespace Torritix.DTM.Workflow.Helpers;

/// <summary>
/// Small helpers of the workflow normalizer and validator.
/// </summary>
internal static class WorkflowExtensions
{
    /// <summary>
    /// True when the value holds an option, or a value that is not null.
    /// </summary>
    public static bool IsDefined(this IPolymorphicValue? value)
        => value is not null && (value.IsEnum || (value.IsValue && value.Value is not null));

    /// <summary>
    /// The (negative) offset from the timestamp back to its own midnight, e.g. -10:30 at 10:30.
    /// </summary>
    public static TimeSpan SinceMidnight(this DateTimeOffset timestamp)
        => new DateTimeOffset(timestamp.Date, timestamp.Offset) - timestamp;

    /// <summary>
    /// The span from this start up to the timestamp.
    /// </summary>
    public static TimeSpan UpToNow(this DateTimeOffset from, DateTimeOffset timestamp)
        => timestamp - from;

    public static T ValueOrDefault<T>(this T? value, T defaultValue) where T : struct
        => value ?? defaultValue;
}
