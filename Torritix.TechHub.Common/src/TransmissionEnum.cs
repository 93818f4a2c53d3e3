/*
 * Extension that parses a string into TransmissionScheduleTime by exact, case-sensitive comparison
 * with each member's ToString name.
 */
namespace Torritix.TechHub.Common;

public static class TransmissionEnum
{
    public static TransmissionScheduleTime ToTransmissionScheduleTime(this string transmissionScheduleTime)
    {
        // Any other text, including other casing, extra spaces or null, throws
        // InvalidCastException rather than returning a default.
        if (transmissionScheduleTime == TransmissionScheduleTime.Realtime.ToString())
            return TransmissionScheduleTime.Realtime;
        else if (transmissionScheduleTime == TransmissionScheduleTime.Midnight.ToString())
            return TransmissionScheduleTime.Midnight;
        else if (transmissionScheduleTime == TransmissionScheduleTime.OnWorkflowDatasetReady.ToString())
            return TransmissionScheduleTime.OnWorkflowDatasetReady;
        else
            throw new InvalidCastException($"{transmissionScheduleTime} is not a valid value of TransmissionSchedule");
    }
}
