namespace Torritix.DTM.Workflow.Helpers;

/// <summary>
/// The machine's local time zone.
/// </summary>
internal class TimeZoneProvider : ITimeZoneProvider
{
    public TimeZoneInfo GetLocal() => TimeZoneInfo.Local;
}
