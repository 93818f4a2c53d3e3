/*
 * Computes an analytics retrieve action's OnDemand window only from the action's lookback settings
 * through the base helper. It then requires the window to span at least five seconds.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal class AnalyticsDatatypeRetrieveActionTimeRangeComputer
    : BaseDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeRetrieveAction, TelemetryAnalytics>
{
    public AnalyticsDatatypeRetrieveActionTimeRangeComputer(IDtpLog logger)
        : base(logger, typeof(TelemetryAnalyticsDatatypeRetrieveAction))
    {

    }

    public override ITelemetryDatatypeAction Compute(TelemetryAnalytics parent, TelemetryAnalyticsDatatypeRetrieveAction action, DateTimeOffset timestamp)
    {
        var result = new TelemetryDatatypeActionComputationResult(action)
        {
            ActionMode = TelemetryDatatypeActionMode.OnDemand,
            TimeRange = ComputeLookbackBasedTimeRange(parent, action, timestamp)
        };

        // Measures the span as End minus Start. A range of 11:00:00 to 11:00:03 is 3 s and throws.
        if (result.TimeRange.End - result.TimeRange.Start < TimeSpan.FromSeconds(5))
        {
            throw new WorkflowConfigurationException($"{action.DatatypeMetadata.Name} {nameof(result.TimeRange.Start)}: " +
                   $"{result.TimeRange.Start} and {nameof(result.TimeRange.End)}: {result.TimeRange.End} must be at least 5 seconds apart.");
        }

        return result;
    }
}
