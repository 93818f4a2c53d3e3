/*
 * Builds a retrieve-mode result for an instrumentation datatype action, taking its time range from
 * the base class's lookback helper given the parent, action and timestamp, and rejects any range
 * under five seconds with a configuration exception.
 */
using Torritix.DTM.Workflow;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

#pragma warning disable SA1010 // False-positive warning

namespace Torritix.DTM.Workflow.TimeRangeComputing;

/// <summary>
///     Computes the time range for an <see cref="TelemetryInstrumentationDatatypeRetrieveAction" />
/// </summary>
internal class InstrumentationDatatypeRetrieveActionTimeRangeComputer : BaseDatatypeActionTimeRangeComputer<TelemetryInstrumentationDatatypeRetrieveAction, TelemetryInstrumentation>
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="InstrumentationDatatypeRetrieveActionTimeRangeComputer" /> class.
    /// </summary>
    /// <param name="logger">The logger to use.</param>
    public InstrumentationDatatypeRetrieveActionTimeRangeComputer(IDtpLog logger) : base(logger, typeof(TelemetryInstrumentationDatatypeRetrieveAction))
    {
    }

    /// <inheritdoc />
    public override ITelemetryDatatypeAction Compute(TelemetryInstrumentation parent, TelemetryInstrumentationDatatypeRetrieveAction action, DateTimeOffset timestamp)
    {
        // The action type is fixed to Retrieve, so callers can tell this result apart from other
        // modes.
        TelemetryDatatypeActionComputationResult result = new(action)
        {
            ActionMode = TelemetryDatatypeActionMode.Retrieve,
            TimeRange = this.ComputeLookbackBasedTimeRange(parent, action, timestamp)
        };

        // Ranges of 4 seconds fail, and exactly 5 seconds passes; a range whose End precedes Start
        // gives a negative span and also fails.
        if (result.TimeRange.End - result.TimeRange.Start < TimeSpan.FromSeconds(5))
        {
            // The message names the datatype and both bounds so the faulty configuration can be
            // found.
            throw new WorkflowConfigurationException($"{action.DatatypeMetadata.Name} {nameof(result.TimeRange.Start)}: {result.TimeRange.Start} and {nameof(result.TimeRange.End)}: {result.TimeRange.End} must be at least 5 seconds apart.");
        }

        return result;
    }
}
