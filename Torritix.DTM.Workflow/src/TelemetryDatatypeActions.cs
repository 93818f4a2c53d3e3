/*
 * Groups the instrumentation actions for each collection datatype: a record carries optional
 * collect and retrieve actions, and a read-only dictionary keys the records by datatype metadata.
 * Workflow visits collect, then retrieve, for each record and skips null actions. Collect actions
 * hold snapshot flags, an optional duration and an interval that falls back to a default. Retrieve
 * actions choose which samples to return.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata;
using System.Collections.ObjectModel;

namespace Torritix.DTM.Workflow {
    public record TelemetryInstrumentationDatatypeActions(ICollectionDatatypeMetadata DatatypeMetadata, DatatypeFlavor DatatypeFlavor) {
        public bool HasCollectAction => Collect is not null;
        public bool HasRetrieveAction => Retrieve is not null;

        public TelemetryInstrumentationDatatypeCollectAction? Collect { get; init; }
        public TelemetryInstrumentationDatatypeRetrieveAction? Retrieve { get; init; }
    }

    public class TelemetryInstrumentationDatatypeCollectAction(TechHub.Sdk.Metadata.IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TimeRangeComputing.IDatatypeActionTimeRangeComputer<TelemetryInstrumentationDatatypeCollectAction, TelemetryInstrumentation> timeRangeComputer)
        : TelemetryDatatypeAction<TelemetryInstrumentationDatatypeCollectAction, TelemetryInstrumentation>(datatypeMetadata, datatypeFlavor, timeRangeComputer) {

        /// <summary>
        /// Defaults to None (0), which means no on-demand snapshot; flags combine, so OnStart |
        /// OnStop is 3.
        /// </summary>
        public TelemetryInstrumentationCollectOnDemandSnapshotFlags OnDemandSnapshot { get; init; }

        public TimeSpan? Duration { get; init; }

        /// <summary>
        /// Gets the collection interval for the current context.
        /// </summary>
        /// <remarks>This property ensures fallback to the default collection interval</remarks>
        public TimeSpan CollectionInterval => CustomCollectionInterval ?? DefaultCollectionInterval;
        /// <summary>
        /// When this is set it overrides the default in CollectionInterval; a null value with a
        /// 5-minute default yields 5 minutes.
        /// </summary>
        public TimeSpan? CustomCollectionInterval { get; init; }
        /// <summary>
        /// If this is left unset it is TimeSpan.Zero, and CollectionInterval returns it whenever no
        /// custom interval is given.
        /// </summary>
        public TimeSpan DefaultCollectionInterval { get; init; }
    }
    /// <summary>
    /// The inherited retrieve base declares its own TimeRange with new, starting at
    /// TimeRangeMode.None; a reference typed as TelemetryDatatypeAction reads the other property.
    /// </summary>
    public class TelemetryInstrumentationDatatypeRetrieveAction(TechHub.Sdk.Metadata.IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TimeRangeComputing.IDatatypeActionTimeRangeComputer<TelemetryInstrumentationDatatypeRetrieveAction, TelemetryInstrumentation> timeRangeComputer)
        : TelemetryDatatypeRetrieveAction<TelemetryInstrumentationDatatypeRetrieveAction, TelemetryInstrumentation>(datatypeMetadata, datatypeFlavor, timeRangeComputer) {

        public TelemetryInstrumentationRetrievalOption RetrievalOption { get; init; }
    }

    public class TelemetryInstrumentationDatatypes(IDictionary<ICollectionDatatypeMetadata, TelemetryInstrumentationDatatypeActions> dictionary)
        : ReadOnlyDictionary<ICollectionDatatypeMetadata, TelemetryInstrumentationDatatypeActions>(dictionary) {
    }

    /// <summary>
    /// Values are powers of two so they combine; All is 15.
    /// </summary>
    [Flags]
    public enum TelemetryInstrumentationCollectOnDemandSnapshotFlags {
        None = 0,
        OnStart = 1,
        OnStop = 2,
        Addressable = 4,
        Public = 8,
        All = OnStart | OnStop | Addressable | Public,
        Baseline = OnStart, // the workflow manager's name for the snapshot taken at the start
        Current = OnStop, // the workflow manager's name for the snapshot taken at the end
    }

    /// <summary>
    /// All (0) is the default; Full, LastAvailable and DailyRepresentative alias the first three
    /// values.
    /// </summary>
    public enum TelemetryInstrumentationRetrievalOption {
        All,
        LastSample,
        LastSamplePerDay,
        Full = All,
        LastAvailable = LastSample,
        DailyRepresentative = LastSamplePerDay,
    }
}
