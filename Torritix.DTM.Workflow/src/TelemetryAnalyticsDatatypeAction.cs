using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.DTM.Workflow.TimeRangeComputing;

namespace Torritix.DTM.Workflow {
    /// <summary>
    /// Represents a workflow action that collects telemetry data over a specified datatype or time range.
    /// </summary>
    /// <typeparam name="TDatatypeActionType">The type of the action.</typeparam>
    public abstract class TelemetryAnalyticsDatatypeAction<TDatatypeActionType, TParentType>(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> timeRangeComputer)
        : TelemetryDatatypeAction<TDatatypeActionType, TParentType>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
        where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType> {

        /// <summary>
        /// The lookback period computation type.
        /// </summary>
        public TelemetryActionTimeScope ComputationType { get; init; } // Default is TelemetryActionTimeScope.Duration since it's the ZERO backing value
        /// <summary>
        /// Gets the lookback period for previously collected telemetry.
        /// When null, indicates no lookback inherits the duration and range from the associated analytics collection context.
        /// </summary>
        /// <remarks>When no lookback equates to zero in backing values, the telemetry instrumentation dataset will only consider analytics collection periodic
        /// or range as appliable; otherwise, the lookback and range will matir the duration of the period.</remarks>
        public TimeSpan? LookbackRelative { get; init; }
        /// <summary>
        /// Gets the lookback start time for telemetry analytics data.
        /// When null, indicates no lookback inherits the duration and range from the associated analytics collection context.
        /// </summary>
        public DateTimeOffset? LookbackFrom { get; init; }
        /// <summary>
        /// Like LookbackRelative and LookbackFrom, null means unset. Nothing here checks the three
        /// lookback values against each other or against ComputationType, whose unset value is
        /// Duration.
        /// </summary>
        public TimeSpan? LookbackSpan { get; init; }
}

}
