/*
 * Record of a schedule's name, time and transmission status, plus an optional reason defaulting to
 * null.
 */
using Torritix.TechHub.Common.PluginInterfaces.Transmission;

namespace Torritix.TechHub.Common;

public record WorkflowTransmissionStatus(string scheduleName, TransmissionScheduleTime scheduleTime, TransmissionStatus transmissionStatus,
    NonTransmissionReasons.NonTransmissionReason? nonTransmissionReason = null);
