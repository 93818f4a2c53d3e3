/*
 * Gives an analytics monitor action a forward OnDemand window that starts at the timestamp and
 * lasts for the action's Duration. No lookback or date-based options are considered. A negative or
 * zero Duration is rejected with WorkflowConfigurationException.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal class AnalyticsDatatypeMonitorActionTimeRangeComputer
    : IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeMonitorAction, TelemetryAnalytics>
{
    private readonly IDtpLog _logger;

    public Type SupportedActionType => typeof(TelemetryAnalyticsDatatypeMonitorAction);

    public AnalyticsDatatypeMonitorActionTimeRangeComputer(IDtpLog logger)
    {
        _logger = logger;
    }

    public ITelemetryDatatypeAction Compute(TelemetryAnalytics parent, TelemetryAnalyticsDatatypeMonitorAction action, DateTimeOffset timestamp)
    {
        var result = new TelemetryDatatypeActionComputationResult(action)
        {
            ActionMode = TelemetryDatatypeActionMode.OnDemand
        };

        var from = timestamp;
        // Duration is used directly with no null guard, unlike the other computers that read
        // Duration.Value.
        var to = timestamp + action.Duration;

        if (to < timestamp)
        {
            throw new WorkflowConfigurationException(
               $"{action.DatatypeMetadata.Name}: ToTime: {to} should be a future time. (relative to: {timestamp}).");
        }

        // Reached only when Duration is zero, because a negative one already failed the check
        // above.
        if (from >= to)
        {
            throw new WorkflowConfigurationException(
               $"{action.DatatypeMetadata.Name}: ToTime: {to} should be greater than FromTime: {from}.");
        }

        // AnalyticsDatatypeMonitorAction should work always on demand and no lookback.
        result.TimeRange = new TimeRange(from, to);

        return result;
    }
}
