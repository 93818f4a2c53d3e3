namespace Torritix.DTM.Workflow.Helpers;

/// <summary>
/// Gives the time zone of this machine.
/// </summary>
internal interface ITimeZoneProvider
{
    TimeZoneInfo GetLocal();
}
