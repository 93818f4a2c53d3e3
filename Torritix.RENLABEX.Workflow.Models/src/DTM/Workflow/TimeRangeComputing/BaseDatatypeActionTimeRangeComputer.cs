/*
 * Base class for computers that pair one action type with a parent type. It stores the logger and
 * the action type the computer reports as supported. It also provides
 * ComputeLookbackBasedTimeRange, a shared rule that builds a window ending no later than the
 * timestamp from the LookbackRelative, LookbackFrom and LookbackSpan values.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Common;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal abstract class BaseDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType>
    : IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType>
    where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType>
{
    protected IDtpLog _logger;

    public abstract ITelemetryDatatypeAction Compute(TParentType parent, TDatatypeActionType action, DateTimeOffset timestamp);
    public Type SupportedActionType { get; }

    public BaseDatatypeActionTimeRangeComputer(IDtpLog logger, Type supportedActionType)
    {
        _logger = logger;
        // Supplied by each subclass so that a registry can key computers by the action type they
        // handle.
        SupportedActionType = supportedActionType;
    }

    protected TimeRange ComputeLookbackBasedTimeRange(TelemetryInstrumentationAndAnalyticsCommon parent,
                                                      TelemetryLookbackInheritableCommon<TDatatypeActionType, TParentType> item,
                                                      DateTimeOffset timestamp)
    {
        var from = DateTimeOffset.MaxValue;
        // With no LookbackSpan, the window ends at the timestamp.
        var to = timestamp;

        if (item.LookbackRelative is not null)
        {
            // The relative offset is added, so it must be negative to reach back. At 12:00, -1 h
            // gives a start of 11:00.
            from = timestamp.Add(item.LookbackRelative.Value);
        }

        if (item.LookbackFrom is not null)
        {
            // An absolute LookbackFrom overrides any relative start when both are set.
            from = item.LookbackFrom.Value;
        }

        if (from == DateTimeOffset.MaxValue)
        {
            throw new WorkflowConfigurationException(
                   $"Could not compute {nameof(from)} due missing properties {item.LookbackRelative} or {item.LookbackFrom}.");
        }

        // A span measures forward from the start. With a start of 11:00 and a span of 30 min, the
        // end is 11:30.
        if (item.LookbackSpan is not null)
        {
            to = from.Add(item.LookbackSpan.Value);
        }

        // An end after the timestamp is rejected. At 12:00, a start of 11:00 with a span of 90 min
        // ends at 12:30 and throws.
        if (to > timestamp)
        {
            throw new WorkflowConfigurationException(
               $"{item.DatatypeMetadata.Name}: {nameof(to)}: {to} should be a past time. (relative to: {timestamp})."
            );
        }
        else
        {
            if (from >= to)
            {
                throw new WorkflowConfigurationException(
                   $"{item.DatatypeMetadata.Name}: {nameof(to)}: {to} should be greater than {nameof(from)}: {from}."
                );
            }
        }

        // A window of at least five seconds passes; 4.9 s fails.
        if (to - from < TimeSpan.FromSeconds(5))
        {
            throw new WorkflowConfigurationException($"{item.DatatypeMetadata.Name} {nameof(from)}: " +
                   $"{from} and {nameof(to)}: {to} must be at least 5 seconds apart.");
        }

        return new TimeRange(from, to);
    }
}
