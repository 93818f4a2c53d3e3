using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.DTM.Workflow.TimeRangeComputing;

namespace Torritix.DTM.Workflow {
    /// <summary>
    /// Represents a workflow action that retrieves telemetry data over a specified datatype and time range.
    /// </summary>
    /// <typeparam name="TDatatypeActionType">The type of the action.</typeparam>
    /// <remarks>Both Datatype and TimeRange must be specified</remarks>
    public abstract class TelemetryDatatypeRetrieveAction<TDatatypeActionType, TParentType>(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> timeRangeComputer)
        : TelemetryDatatypeAction<TDatatypeActionType, TParentType>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
        where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType> {

        /// <summary>
        /// This hides the inherited TimeRange rather than overriding it. Code holding the action as
        /// TelemetryDatatypeAction or ITelemetryDatatypeAction reads the base property, not this
        /// one, which defaults to TimeRangeMode.None.
        /// </summary>
        public new TimeRange TimeRange { get; init; } = new(TimeRangeMode.None);
    }
}
