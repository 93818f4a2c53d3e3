using System.Diagnostics.CodeAnalysis;
using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a workflow datatype action.
    /// </summary>
    /// <typeparam name="TDatatypeActionType">The "this" type of the implementing datatype action.</typeparam>
    /// <typeparam name="TParentType">The parent type of the implementing datatype action.</typeparam>
    public abstract class TelemetryDatatypeAction<TDatatypeActionType, TParentType>(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> timeRangeComputer) :
        ITelemetryDatatypeAction<TParentType>
        where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType>
    {
        /// <summary>
        /// The constant name of the <see cref="ComputeTimeRange(TParentType, DateTimeOffset)"/> method.
        /// </summary>
        public const string ComputeTimeRangeMethodName = nameof(ComputeTimeRange);
        readonly IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> _timeRangeComputer = timeRangeComputer;

        /// <summary>
        /// Gets the datatype metadata.
        /// </summary>
        public IDatatypeMetadata DatatypeMetadata { get; private set; } = datatypeMetadata;

        /// <summary>
        /// Gets the datatype flavor.
        /// </summary>
        public DatatypeFlavor DatatypeFlavor { get; private set; } = datatypeFlavor;

        /// <summary>
        /// Gets the workflow datatype action mode, which is the datatype action initial mode. It can be
        /// different from the actual action mode because of options. Before the actual loop, you should get the <see cref="TimeRange"/>
        /// and double check what the action mode is.
        /// </summary>
        public TelemetryDatatypeActionMode ActionMode { get; protected set; }

        /// <summary>
        /// Gets the time range for this action.
        /// </summary>
        public TimeRange TimeRange { get; protected set; }

        /// <summary>
        /// Computes the time range.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="timestamp">The timestamp.</param>
        protected virtual void ComputeTimeRange(TParentType parent, DateTimeOffset timestamp)
        {
            // The cast fails when a subclass's TDatatypeActionType argument names a different
            // type, because such an instance cannot be passed to the computer.
            if (this is not TDatatypeActionType thisAction)
            {
                // On a mismatch nothing is computed, and ActionMode and TimeRange keep whatever
                // values they already held.
                return;
            }

            var computedActionValues = _timeRangeComputer.Compute(parent, thisAction, timestamp);

            // A null result throws before either property is assigned, so neither is changed.
            ArgumentNullException.ThrowIfNull(computedActionValues, nameof(computedActionValues));

            // Mode and range come from the same result. The mode may differ from the initial one,
            // so read both only after this method has run.
            ActionMode = computedActionValues.ActionMode;

            TimeRange = computedActionValues.TimeRange;
        }
    }
}
