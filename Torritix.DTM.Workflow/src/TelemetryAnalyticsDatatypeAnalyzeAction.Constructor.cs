using Torritix.DTM.Workflow.Models;
using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.TechHub.Sdk.Metadata;
using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents an "analyze" telemetry action at the analytics/datatype level.
    /// </summary>
    /// <param name="datatypeMetadata">The datatype metadata.</param>
    /// <param name="datatypeFlavor">The datatype flavor.</param>
    /// <param name="timeRangeComputer">The time range computer.</param>
    public class TelemetryAnalyticsDatatypeAnalyzeAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeAnalyzeAction, TelemetryAnalytics> timeRangeComputer) :
        TelemetryLookbackInheritableCommon<TelemetryAnalyticsDatatypeAnalyzeAction, TelemetryAnalytics>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
    {
        /// <summary>
        /// Gets the duration of the analysis.
        /// </summary>
        public TimeSpan? Duration { get; init; }

        /// <summary>
        /// Gets the on-demand analysis type.
        /// </summary>
        public TelemetryAnalyticsAnalyzeOnDemandAnalysisType? OnDemandAnalysis { get; init; }

        /// <summary>
        /// Gets the analysis date.
        /// </summary>
        public DateOnly? Date { get; init; }
    }
}
