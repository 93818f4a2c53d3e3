/*
 * Dictionary from string keys to transmission schedules, adding no members.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal class TelemetryTransmissionSchedules:Dictionary<string, TelemetryTransmissionSchedule>
    {
    }
}
