using System.Diagnostics.CodeAnalysis;
using IDatatypeMetadata = Torritix.TechHub.Metadata.ICollectionDatatypeMetadata;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents the telemetry instrumentation.
    /// </summary>
    public class TelemetryInstrumentation
        : TelemetryInstrumentationAndAnalyticsCommon
    {
        /// <summary>
        /// Gets the telemetry instrumentation retrieval option.
        /// </summary>
        public TelemetryInstrumentationRetrievalOption? WorkflowRetrievalOption { get; init; }

        /// <summary>
        /// Gets the telemetry instrumentation datatypes.
        /// </summary>
        public TelemetryInstrumentationDatatypes Datatypes { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelemetryInstrumentation"/> class.
        /// </summary>
        /// <param name="datatypes">The datatypes.</param>
        public TelemetryInstrumentation(Dictionary<IDatatypeMetadata, TelemetryInstrumentationDatatypeActions>? datatypes = default)
            : base()
        {
            // Replacing null with an empty dictionary keeps Datatypes non-null, so an instance
            // built with no argument has an empty, enumerable set of datatypes.
            datatypes ??= [];
            Datatypes = new TelemetryInstrumentationDatatypes(datatypes);
        }
    }
}
