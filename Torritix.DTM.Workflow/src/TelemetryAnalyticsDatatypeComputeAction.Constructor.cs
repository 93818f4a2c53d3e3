using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.TechHub.Sdk.Metadata;
using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a "compute" telemetry action at the analytics/datatype level.
    /// </summary>
    /// <param name="datatypeMetadata">The datatype metadata.</param>
    /// <param name="datatypeFlavor">The datatype flavor.</param>
    /// <param name="timeRangeComputer">The time range computer.</param>
    public class TelemetryAnalyticsDatatypeComputeAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeComputeAction, TelemetryAnalytics> timeRangeComputer) :
        TelemetryLookbackInheritableCommon<TelemetryAnalyticsDatatypeComputeAction, TelemetryAnalytics>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
    {
        /// <summary>
        /// Gets the duration of the computation.
        /// </summary>
        public TimeSpan? Duration { get; init; }

        /// <summary>
        /// Gets the on-demand computation type.
        /// </summary>
        public TelemetryAnalyticsComputeOnDemandComputationType? OnDemandComputation { get; init; }

        /// <summary>
        /// Gets the computation date.
        /// </summary>
        public DateOnly? Date { get; init; }
    }
}
