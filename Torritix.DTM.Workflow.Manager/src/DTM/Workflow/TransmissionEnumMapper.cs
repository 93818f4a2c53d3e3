using System.ComponentModel;
using Torritix.DTM.Workflow.Models;
using Torritix.TechHub.Common;
namespace Torritix.DTM.Workflow;

/// <summary>
/// Maps enums to other defined enums, usually express as extension methods to a source type
/// </summary>
public static class TransmissionEnumMapper
{
    /// <summary>
    /// exposured the approved mapping from a telemetry transmission priority to internal API priority
    /// </summary>
    /// <returns>mapped enum</returns>
    public static Priority ToPriority(this TelemetryTransmissionPriority telemetryTransmissionPriority)
    {
        switch (telemetryTransmissionPriority)
        {
            // Names differ between the two enums: Optional maps to Low and Required to High, while
            // Normal keeps its name.
            case TelemetryTransmissionPriority.Optional:
                return Priority.Low;
            case TelemetryTransmissionPriority.Required:
                return Priority.High;
            case TelemetryTransmissionPriority.Normal:
                return Priority.Normal;
            // An enum can hold any integer through a cast, so unnamed values throw here instead of
            // getting a default priority.
            default:
                throw new InvalidEnumArgumentException(nameof(telemetryTransmissionPriority), (int)telemetryTransmissionPriority, null);
        }
    }

    /// <summary>
    /// Maps the caller's encryption choice one-to-one onto the internal options; any other value
    /// throws.
    /// </summary>
    public static Torritix.DTM.Common.TransmissionOptions ToTransmissionOptions(this TelemetryTransmissionOptions options)
    {
        switch (options)
        {
            case TelemetryTransmissionOptions.None:
                return Torritix.DTM.Common.TransmissionOptions.None;
            case TelemetryTransmissionOptions.RequireEncryption:
                return Torritix.DTM.Common.TransmissionOptions.RequireEncryption;
            default:
                throw new InvalidEnumArgumentException(nameof(options), (int)options, null);
        }
    }
}
