/*
 * Mutable copy of an action's mode and time range, which the computers fill in and return as their
 * result.
 */
using Torritix.TechHub.Common;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal class TelemetryDatatypeActionComputationResult
    : ITelemetryDatatypeAction
{
    public TelemetryDatatypeActionMode ActionMode { get; set; }
    public TimeRange? TimeRange { get; set; }

    public TelemetryDatatypeActionComputationResult(ITelemetryDatatypeAction source)
    {
        ActionMode = source.ActionMode;
        TimeRange = source.TimeRange;
    }
}
