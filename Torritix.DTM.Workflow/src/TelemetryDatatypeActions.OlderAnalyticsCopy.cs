/*
 * Groups the analytics actions for each collection datatype. A record holds optional analyze,
 * compute, monitor and retrieve actions for one datatype and flavor, and a read-only dictionary
 * keys those records by datatype metadata. Each action class closes the generic base over itself
 * and TelemetryAnalytics, so its time-range computer receives the analytics parent. Workflow
 * visits each record's four actions in that order, skips nulls, and reaches ComputeTimeRange on
 * each through reflection.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.DTM.Workflow.Models;
using Torritix.DTM.Workflow.TimeRangeComputing;
using System.Collections.ObjectModel;

namespace Torritix.DTM.Workflow {
    /// <summary>
    /// The Has flags are plain null checks on the matching init-only actions, so they stay false
    /// unless an object initializer sets the action.
    /// </summary>
    public record TelemetryAnalyticsDatatypeActions(ICollectionDatatypeMetadata DatatypeMetadata, DatatypeFlavor DatatypeFlavor) {
        public bool HasAnalyzeAction => Analyze is not null;
        public bool HasComputeAction => Compute is not null;
        public bool HasMonitorAction => Monitor is not null;
        public bool HasRetrieveAction => Retrieve is not null;

        public TelemetryAnalyticsDatatypeAnalyzeAction? Analyze { get; init; }
        public TelemetryAnalyticsDatatypeComputeAction? Compute { get; init; }
        public TelemetryAnalyticsDatatypeMonitorAction? Monitor { get; init; }
        public TelemetryAnalyticsDatatypeRetrieveAction? Retrieve { get; init; }
    }

    /// <summary>
    /// Passes itself as TDatatypeActionType, which meets the base constraint because the base class
    /// implements ITelemetryDatatypeAction of TelemetryAnalytics.
    /// </summary>
    public class TelemetryAnalyticsDatatypeAnalyzeAction : TelemetryAnalyticsDatatypeAction<TelemetryAnalyticsDatatypeAnalyzeAction, TelemetryAnalytics> {
        public TelemetryAnalyticsDatatypeAnalyzeAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeAnalyzeAction, TelemetryAnalytics> timeRangeComputer)
            : base(datatypeMetadata, datatypeFlavor, timeRangeComputer) {
        }

        /// <summary>
        /// Null means no on-demand type was chosen; a set value may be written with any alias, and
        /// Span and AllComplete both store Custom.
        /// </summary>
        public TelemetryAnalyticsAnalyzeOnDemandAnalysisType? OnDemandType { get; init; }
    }

    public class TelemetryAnalyticsDatatypeComputeAction : TelemetryAnalyticsDatatypeAction<TelemetryAnalyticsDatatypeComputeAction, TelemetryAnalytics> {
        public TelemetryAnalyticsDatatypeComputeAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeComputeAction, TelemetryAnalytics> timeRangeComputer)
            : base(datatypeMetadata, datatypeFlavor, timeRangeComputer) {
        }

        public TelemetryAnalyticsComputeOnDemandComputationType? OnDemandType { get; init; }
    }

    public class TelemetryAnalyticsDatatypeMonitorAction : TelemetryAnalyticsDatatypeAction<TelemetryAnalyticsDatatypeMonitorAction, TelemetryAnalytics> {
        public TelemetryAnalyticsDatatypeMonitorAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeMonitorAction, TelemetryAnalytics> timeRangeComputer)
            : base(datatypeMetadata, datatypeFlavor, timeRangeComputer) {
        }
    }

    public class TelemetryAnalyticsDatatypeRetrieveAction : TelemetryAnalyticsDatatypeAction<TelemetryAnalyticsDatatypeRetrieveAction, TelemetryAnalytics> {
        public TelemetryAnalyticsDatatypeRetrieveAction(IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeRetrieveAction, TelemetryAnalytics> timeRangeComputer)
            : base(datatypeMetadata, datatypeFlavor, timeRangeComputer) {
        }

        /// <summary>
        /// This is not nullable, so an unset option is the zero value All, which None and RawData
        /// also name.
        /// </summary>
        public TelemetryAnalyticsRetrievalOption RetrievalOption { get; init; }
    }

    /// <summary>
    /// Wraps the given dictionary without copying it, so later changes made through the original
    /// reference show through, and lookups use that dictionary's comparer.
    /// </summary>
    public class TelemetryAnalyticsDatatypes(IDictionary<ICollectionDatatypeMetadata, TelemetryAnalyticsDatatypeActions> dictionary)
        : ReadOnlyDictionary<ICollectionDatatypeMetadata, TelemetryAnalyticsDatatypeActions>(dictionary) {
    }
}
