using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.DTM.Workflow.TimeRangeComputing;

namespace Torritix.DTM.Workflow {
    /// <summary>
    /// Represents a workflow action that retrieves telemetry data over a specified datatype and time range.
    /// </summary>
    /// <typeparam name="TDatatypeActionType">The type of the action.</typeparam>
    /// <remarks>Both Datatype and TimeRange must be specified</remarks>
    public abstract class TelemetryDatatypeAction<TDatatypeActionType, TParentType>(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> timeRangeComputer)
        : ITelemetryDatatypeAction, ITelemetryDatatypeAction<TParentType> where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType> {

        /// <summary>
        /// Metadata and flavor are fixed at construction. TimeRange can be set only during
        /// initialisation. ActionMode starts as Uncomputed and only a derived class can change it.
        /// </summary>
        public IDatatypeMetadata DatatypeMetadata { get; } = datatypeMetadata;
        /// <summary>
        /// Gets the datatype flavor associated with this instance, if one is defined; otherwise, null.
        /// </summary>
        public DatatypeFlavor DatatypeFlavor { get; } = datatypeFlavor;
        /// <summary>
        /// The time range condition for the action.
        /// </summary>
        public TimeRange TimeRange { get; init; }
        /// <summary>
        /// Gets the action mode that determines whether the action is a snapshot or a time range.
        /// </summary>
        public TelemetryDatatypeActionMode ActionMode { get; protected set; } = TelemetryDatatypeActionMode.Uncomputed;
    }
}
