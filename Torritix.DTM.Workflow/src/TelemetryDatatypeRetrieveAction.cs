using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.TechHub.Sdk.Metadata;
using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a workflow respective action.
    /// </summary>
    /// <typeparam name="TDatatypeActionType">The "this" type of the implementing datatype action.</typeparam>
    /// <typeparam name="TParentType">The parent type of the implementing datatype action.</typeparam>
    public abstract class TelemetryDatatypeRetrieveAction<TDatatypeActionType, TParentType> :
        TelemetryLookbackInheritableCommon<TDatatypeActionType, TParentType>
        where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TelemetryDatatypeRetrieveAction{TDatatypeActionType, TParentType}"/> class.
        /// </summary>
        /// <param name="datatypeMetadata">The datatype metadata.</param>
        /// <param name="datatypeFlavor">The datatype flavor.</param>
        /// <param name="timeRangeComputer">The time range computer.</param>
        protected TelemetryDatatypeRetrieveAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> timeRangeComputer)
            : base(datatypeMetadata, datatypeFlavor, timeRangeComputer)
        {
        }
    }
}
