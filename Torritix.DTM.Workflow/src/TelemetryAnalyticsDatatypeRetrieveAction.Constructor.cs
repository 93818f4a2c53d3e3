using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.TechHub.Sdk.Metadata;
using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a "retrieve" telemetry action at the analytics/datatype level.
    /// </summary>
    /// <param name="datatypeMetadata">The datatype metadata.</param>
    /// <param name="datatypeFlavor">The datatype flavor.</param>
    /// <param name="timeRangeComputer">The time range computer.</param>
    public class TelemetryAnalyticsDatatypeRetrieveAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeRetrieveAction, TelemetryAnalytics> timeRangeComputer) :
        TelemetryLookbackInheritableCommon<TelemetryAnalyticsDatatypeRetrieveAction, TelemetryAnalytics>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
    {
        /// <summary>
        /// Gets the retrieval option.
        /// </summary>
        public TelemetryAnalyticsRetrievalOption RetrievalOption { get; init; }
    }
}
