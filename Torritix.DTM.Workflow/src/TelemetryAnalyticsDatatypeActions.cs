using System.Diagnostics.CodeAnalysis;
using DatatypeFlavor = Torritix.TechHub.Common.DatatypeFlavor;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a telemetry analysis datatype action.
    /// </summary>
    /// <param name="DatatypeMetadata">The datatype metadata.</param>
    /// <param name="DatatypeFlavor">The datatype flavor.</param>
    public record TelemetryAnalyticsDatatypeActions(TechHub.Sdk.Metadata.IDatatypeMetadata DatatypeMetadata, DatatypeFlavor DatatypeFlavor)
    {
        /// <summary>
        /// Gets a value indicating whether this instance has presence of an analyze data type action.
        /// </summary>
        public bool HasAnalyzeAction => this.Analyze != null;

        /// <summary>
        /// Gets a value indicating whether this instance has presence of a compute action.
        /// </summary>
        public bool HasComputeAction => this.Compute != null;

        /// <summary>
        /// Gets a value indicating whether this instance has presence of a monitor action.
        /// </summary>
        public bool HasMonitorAction => this.Monitor != null;

        /// <summary>
        /// Gets a value indicating whether this instance has presence of a retrieve action.
        /// </summary>
        public bool HasRetrieveAction => this.Retrieve != null;

        /// <summary>
        /// Gets the telemetry analytics datatype analyze action.
        /// </summary>
        public TelemetryAnalyticsDatatypeAnalyzeAction? Analyze { get; init; } = default;

        /// <summary>
        /// Gets the telemetry analytics datatype compute action.
        /// </summary>
        public TelemetryAnalyticsDatatypeComputeAction? Compute { get; init; } = default;

        /// <summary>
        /// Gets the telemetry analytics datatype monitor action.
        /// </summary>
        public TelemetryAnalyticsDatatypeMonitorAction? Monitor { get; init; } = default;

        /// <summary>
        /// Gets the telemetry analytics datatype retrieve action.
        /// </summary>
        public TelemetryAnalyticsDatatypeRetrieveAction? Retrieve { get; init; } = default;
    }
}
