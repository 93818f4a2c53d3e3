using Torritix.DTM.Workflow.Models;
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using SDM = Torritix.TechHub.Sdk.Metadata;
using System.Collections.Immutable;
using System.Collections.ObjectModel;

namespace Torritix.DTM.Workflow {
    public class TelemetryTransmission(Dictionary<string, TelemetryTransmissionSchedule>? schedules = null) {
        /// <summary>
        /// Wraps the given dictionary without copying it, so later changes to it show through. A
        /// null argument gives an empty collection.
        /// </summary>
        public TelemetryTransmissionSchedules Schedules { get; } = new(schedules ?? []);
    }


    public enum TelemetryTransmissionScheduleTime {
        Realtime = 0, // The data should be transmitted immediately after it is collected.
        OnWorkflowDatasetReady = 1, // The data should be transmitted after the workflow dataset is ready. This typically means that the data should be transmitted after the last datatype collection time range END time has been met.
        Midnight = 2, // The data should be transmitted at midnight.
        OnDemandOnly = 3, // The data should only be transmitted on demand.
    }

    public enum TelemetryTransmissionOptions {
        Optional, // Delivery is optional, no retry or delivery failure attempted
        Required, // Delivery is required, DELIVERY is attempted at least once, why DELIVERY does not always equal success
        None, // No encryption is asked for (the workflow manager's transmission options)
        RequireEncryption // The transmission must be encrypted
    }

    /// <summary>
    /// Unset ScheduleTime, Priority and TransmissionOption default to Realtime, Normal and
    /// Optional, the zero value of each enum.
    /// </summary>
    public class TelemetryTransmissionSchedule {
        public required string Name { get; init; }
        public TelemetryTransmissionScheduleTime ScheduleTime { get; init; }
        public int SchemaId { get; init; }
        public TelemetryTransmissionPriority Priority { get; init; }
        public TelemetryTransmissionOptions TransmissionOption { get; init; }
        public ImmutableDictionary<string, string> AppMetadata { get; }

        public bool HasCollectionDatatypes => CollectionDatatypes.Count > 0;
        public ImmutableHashSet<ICollectionDatatypeMetadata> CollectionDatatypes { get; }
        public bool HasAnalysisDatatypes => AnalysisDatatypes.Count > 0;
        public ImmutableHashSet<IAnalysisDatatypeMetadata> AnalysisDatatypes { get; }
        public bool HasAlertDatatypes => AlertDatatypes.Count > 0;
        public ImmutableHashSet<IAlertDatatypeMetadata> AlertDatatypes { get; }

        public TelemetryTransmissionSchedule(
            IEnumerable<KeyValuePair<string, string>>? appMetadata = null,
            IEnumerable<ICollectionDatatypeMetadata>? collectionDatatypes = null,
            IEnumerable<IAnalysisDatatypeMetadata>? analysisDatatypes = null,
            IEnumerable<IAlertDatatypeMetadata>? alertDatatype = null) {
            // Null inputs become empty. Duplicate app metadata keys are accepted only when their
            // values match; a differing value throws ArgumentException.
            AppMetadata = ImmutableDictionary.CreateRange(appMetadata ?? []);
            var collectionItems = new List<ICollectionDatatypeMetadata>();
            collectionItems.AddRange(collectionDatatypes ?? []);
            // The sets drop duplicates using the metadata types' own equality. The Has flags are
            // therefore true only when at least one distinct entry was given.
            CollectionDatatypes = ImmutableHashSet.Create([.. collectionItems]);

            var analysisItems = new List<IAnalysisDatatypeMetadata>();
            analysisItems.AddRange(analysisDatatypes ?? []);
            AnalysisDatatypes = ImmutableHashSet.Create([.. analysisItems]);

            var alertItems = new List<IAlertDatatypeMetadata>();
            alertItems.AddRange(alertDatatype ?? []);
            AlertDatatypes = ImmutableHashSet.Create([.. alertItems]);
        }
    }

    public class TelemetryTransmissionSchedules(IDictionary<string, TelemetryTransmissionSchedule> dictionary) : ReadOnlyDictionary<string, TelemetryTransmissionSchedule>(dictionary) {
    }
}
