using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;
using IDatatypeMetadata = Torritix.TechHub.Sdk.Metadata.IDatatypeMetadata;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a generic Telemetry analytics class, which can be a collection analytics or an alert analytics.
    /// </summary>
    public class TelemetryAnalytics
        : TelemetryInstrumentationAndAnalyticsCommon
    {
        /// <summary>
        /// Gets the workflow date for the analytics to be performed.
        /// </summary>
        public DateOnly? WorkflowDate { get; init; }

        /// <summary>
        /// Gets the workflow retrieval option.
        /// </summary>
        public TelemetryAnalyticsRetrievalOption? WorkflowRetrievalOption { get; init; }

        /// <summary>
        /// Gets the telemetry analytics datatypes.
        /// </summary>
        public TelemetryAnalyticsDatatypes Datatypes { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelemetryAnalytics"/> class.
        /// </summary>
        /// <param name="datatypes">The datatypes.</param>
        public TelemetryAnalytics(Dictionary<IDatatypeMetadata, TelemetryAnalyticsDatatypeActions>? datatypes = default)
            : base()
        {
            // A null argument becomes an empty dictionary, so Datatypes is never null and callers
            // can enumerate it without a check.
            datatypes ??= [];
            // ReadOnlyDictionary wraps without copying, so later changes to the caller's
            // dictionary show through Datatypes.
            Datatypes = new TelemetryAnalyticsDatatypes(datatypes);
        }
    }
}
