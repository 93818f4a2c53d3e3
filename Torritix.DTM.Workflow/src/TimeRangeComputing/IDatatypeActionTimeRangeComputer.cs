/*
 * The first interface exposes SupportedActionType. The second adds Compute, which takes the
 * parent, the action and a reference timestamp and returns a computed action.
 */
namespace Torritix.DTM.Workflow.TimeRangeComputing {
    public interface IDatatypeActionTimeRangeComputer<TParentType> {
        Type SupportedActionType { get; }
    }

    public interface IDatatypeActionTimeRangeComputer<TDatatypeActionType, TParentType> : IDatatypeActionTimeRangeComputer<TParentType>
        where TDatatypeActionType : ITelemetryDatatypeAction<TParentType> {

        ITelemetryDatatypeAction Compute(TParentType parent, TDatatypeActionType action, DateTimeOffset timestamp);
    }
}
