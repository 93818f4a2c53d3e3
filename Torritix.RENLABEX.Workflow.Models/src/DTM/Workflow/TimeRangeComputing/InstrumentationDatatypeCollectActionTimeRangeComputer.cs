/*
 * Decides how an instrumentation collect action runs. It returns either a snapshot with no time
 * range or an OnDemand window running forward from the timestamp for Duration. The snapshot check
 * comes first, so a snapshot action needs no Duration.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Common;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal class InstrumentationDatatypeCollectActionTimeRangeComputer
    : IDatatypeActionTimeRangeComputer<TelemetryInstrumentationDatatypeCollectAction, TelemetryInstrumentation>
{
    private readonly IDtpLog _logger;

    public Type SupportedActionType => typeof(TelemetryInstrumentationDatatypeCollectAction);

    public InstrumentationDatatypeCollectActionTimeRangeComputer(IDtpLog logger)
    {
        _logger = logger;
    }

    public ITelemetryDatatypeAction Compute(TelemetryInstrumentation parent, TelemetryInstrumentationDatatypeCollectAction action, DateTimeOffset timestamp)
    {
        // The result starts as a copy of the action's own mode and range. Every path below then
        // overwrites both.
        var result = new TelemetryDatatypeActionComputationResult(action);

        // If either the Addressable or the Public flag is set, the action becomes a snapshot. The
        // range is cleared and Duration is never read.
        if (action.OnDemandSnapshot.HasFlag(TelemetryInstrumentationCollectOnDemandSnapshotFlags.Addressable) ||
            action.OnDemandSnapshot.HasFlag(TelemetryInstrumentationCollectOnDemandSnapshotFlags.Public))
        {
            result.ActionMode = TelemetryDatatypeActionMode.Snapshot;
            result.TimeRange = null;
            return result;
        }

        // Only a non-snapshot action must carry a Duration.
        ArgumentNullException.ThrowIfNull(action.Duration, nameof(action.Duration));

        var from = timestamp;
        var to = timestamp + action.Duration.Value;

        // Rejects a negative Duration. A zero Duration fails the next check instead.
        if (to < timestamp)
        {
            throw new WorkflowConfigurationException(
               $"{action.DatatypeMetadata.Name}: ToTime: {to} should be a future time. (relative to: {timestamp}).");
        }

        if (from >= to)
        {
            throw new WorkflowConfigurationException(
               $"{action.DatatypeMetadata.Name}: ToTime: {to} should be greater than FromTime: {from}.");
        }

        result.ActionMode = TelemetryDatatypeActionMode.OnDemand;
        result.TimeRange = new TimeRange(from, to);

        return result;
    }
}
