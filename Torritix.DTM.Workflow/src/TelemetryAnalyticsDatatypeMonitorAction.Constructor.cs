using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.TechHub.Sdk.Metadata;
using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a "monitor" telemetry action (which is an alert) at the analytics/datatype level.
    /// </summary>
    /// <param name="datatypeMetadata">The datatype metadata.</param>
    /// <param name="datatypeFlavor">The datatype flavor.</param>
    /// <param name="timeRangeComputer">The time range computer.</param>
    public class TelemetryAnalyticsDatatypeMonitorAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeMonitorAction, TelemetryAnalytics> timeRangeComputer) :
        TelemetryLookbackInheritableCommon<TelemetryAnalyticsDatatypeMonitorAction, TelemetryAnalytics>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
    {
        /// <summary>
        /// Gets the duration of the monitoring.
        /// </summary>
        public TimeSpan Duration { get; init; }
    }
}
