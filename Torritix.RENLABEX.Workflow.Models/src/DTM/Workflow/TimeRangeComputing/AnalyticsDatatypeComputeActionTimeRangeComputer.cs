/*
 * Produces the OnDemand time range for an analytics compute action, using the same rules as the
 * analyze computer but keyed on OnDemandComputation. If that value is null, Duration is added to
 * the timestamp to give a forward window. Today gives midnight up to the timestamp. SpecificDate
 * gives one whole day in the timestamp's offset. LookbackPeriod delegates to the inherited
 * ComputeLookbackBasedTimeRange, which applies its own past-time and five-second rules.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal class AnalyticsDatatypeComputeActionTimeRangeComputer
    : BaseDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeComputeAction, TelemetryAnalytics>
{
    public AnalyticsDatatypeComputeActionTimeRangeComputer(IDtpLog logger)
        : base(logger, typeof(TelemetryAnalyticsDatatypeComputeAction))
    {

    }

    public override ITelemetryDatatypeAction Compute(TelemetryAnalytics parent, TelemetryAnalyticsDatatypeComputeAction action, DateTimeOffset timestamp)
    {
        var result = new TelemetryDatatypeActionComputationResult(action)
        {
            ActionMode = TelemetryDatatypeActionMode.OnDemand
        };

        // MaxValue marks an end that is still unset. An enum value outside the three cases leaves
        // to at MaxValue, and the check before the result is built rejects it.
        var from = DateTimeOffset.MaxValue;
        var to = DateTimeOffset.MaxValue;

        // OnDemandComputation is not set
        if (action.OnDemandComputation is null)
        {
            // Only the forward-window path needs Duration. The switch branches never read it.
            ArgumentNullException.ThrowIfNull(action.Duration, nameof(action.Duration));

            from = timestamp;
            to = timestamp + action.Duration.Value;

            // Catches negative durations: timestamp 08:00 with Duration -30 min yields 07:30,
            // which is earlier than the timestamp.
            if (to < timestamp)
            {
                throw new WorkflowConfigurationException(
                   $"{action.DatatypeMetadata.Name}: ToTime: {to} should be a future time. (relative to: {timestamp}).");
            }

            // Catches a zero Duration, where the start and end coincide.
            if (from >= to)
            {
                throw new WorkflowConfigurationException(
                   $"{action.DatatypeMetadata.Name}: ToTime: {to} should be greater than FromTime: {from}.");
            }
        }
        // OnDemandComputation is set
        else
        {
            switch (action.OnDemandComputation)
            {
                case TelemetryAnalyticsComputeOnDemandComputationType.Today:
                    {
                        // The start is the timestamp's Date at 00:00 with the original offset
                        // kept, so the day boundary is local to that offset rather than UTC.
                        from = new DateTimeOffset(timestamp.Date, timestamp.Offset);
                        to = timestamp;
                        break;
                    }
                case TelemetryAnalyticsComputeOnDemandComputationType.SpecificDate:
                    {
                        ArgumentNullException.ThrowIfNull(action.Date);
                        // Date is combined with TimeOnly.MinValue and TimeOnly.MaxValue, so the
                        // range is inclusive of the last tick of the day.
                        from = new DateTimeOffset(action.Date.Value, TimeOnly.MinValue, timestamp.Offset);
                        to = new DateTimeOffset(action.Date.Value, TimeOnly.MaxValue, timestamp.Offset);
                        break;
                    }
                case TelemetryAnalyticsComputeOnDemandComputationType.LookbackPeriod:
                    {
                        // The inherited helper throws on its own for a missing start, a future end
                        // or a span under five seconds.
                        var computedTimeRange = ComputeLookbackBasedTimeRange(parent, action, timestamp);
                        from = computedTimeRange.Start;
                        to = computedTimeRange.End;
                        break;
                    }
            }
        }

        if (from == DateTimeOffset.MinValue || to == DateTimeOffset.MaxValue)
        {
            throw new WorkflowConfigurationException("Could not compute time range due to an unexpected error.");
        }

        result.TimeRange = new TimeRange(from, to);

        return result;
    }
}
