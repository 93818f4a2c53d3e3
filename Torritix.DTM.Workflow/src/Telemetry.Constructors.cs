namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents a telemetry header.
    /// </summary>
    public class TelemetryHeader
    {
        /// <summary>
        /// Represents the default schema version.
        /// </summary>
        public const string DefaultSchemaVersion = "1.0.0";

        /// <summary>
        /// Represents the default version.
        /// </summary>
        public const string DefaultVersion = "1.0.0";

        /// <summary>
        /// Represents a default name.
        /// </summary>
        public const string DefaultName = "N/P";

        /// <summary>
        /// Gets the telemetry schema version. Defaults to 1.0.0.
        /// </summary>
        public string SchemaVersion { get; init; } = DefaultSchemaVersion;

        /// <summary>
        /// Gets the client workflow ID. This should be unique for each and every workflow.
        /// </summary>
        public Guid ClientWorkflowId { get; init; } = Guid.NewGuid();

        /// <summary>
        /// Gets the workflow version. The default version is 1.0.0.
        /// </summary>
        public string Version { get; init; } = DefaultVersion;

        /// <summary>
        /// Gets the workflow name. It defaults to "N/P".
        /// </summary>
        public string Name { get; init; } = DefaultName;
    }
}
