/*
 * Immutable records that carry workflow data: transmission entries, status change events,
 * per-datatype results and schedule requests.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.DTM.Workflow;

public record WorkflowTransmissionEntry(TransmissionId id, string transmissionScheduleName, string transmissionScheduleTime, string nonTransmissionReason);

public record WorkflowStatusChangeEvent(WorkflowId workflowId, WorkflowStatus status);

/// <summary>
/// Items and Exception are independent fields that the record does not check against each other,
/// and T must implement IDatatypeItem.
/// </summary>
public record WorkflowResult<T>(DatatypeId DatatypeId, IEnumerable<T> Items, Exception Exception) where T : IDatatypeItem;

public record WorkflowTransmissionStatusEntry(string transmissionScheduleName, string transmissionScheduleTime, TransmissionStatus status);

/// <summary>
/// TargetDate may be null, and CustomPayloadMetadata is a mutable Dictionary that record equality
/// compares by reference.
/// </summary>
public record TransmissionScheduleRequest(
    WorkflowId WorkflowId,
    string ScheduleName,
    ClientInformation ClientInformation,
    Dictionary<string, string> CustomPayloadMetadata,
    DateTime? TargetDate,
    TransmissionId TransmissionId
);
