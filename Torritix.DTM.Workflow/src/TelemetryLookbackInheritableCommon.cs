/*
 * Adds lookback settings to the base datatype action for derived actions: a relative offset, an
 * absolute start and a span, each null when unset. Nothing here combines or checks them.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.DTM.Workflow.TimeRangeComputing;

namespace Torritix.DTM.Workflow {
    public abstract class TelemetryLookbackInheritableCommon<TDatatypeActionType, TParentType>(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> timeRangeComputer)
        : TelemetryDatatypeAction<TDatatypeActionType, TParentType>(datatypeMetadata, datatypeFlavor, timeRangeComputer)
        where TDatatypeActionType : class, ITelemetryDatatypeAction<TParentType> {
        public TimeSpan? LookbackRelative { get; init; }
        public DateTimeOffset? LookbackFrom { get; init; }
        public TimeSpan? LookbackSpan { get; init; }
    }
}
