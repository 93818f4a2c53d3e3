namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents the primary Telemetry object that is used to record engine instrumentation, analytics, and reporting.
    /// </summary>
    public record Telemetry
    {
        /// <summary>
        /// Gets the header.
        /// </summary>
        public TelemetryHeader? Header { get; init; } = new TelemetryHeader();

        /// <summary>
        /// Gets the instrumentation duration.
        /// </summary>
        public TimeSpan InstrumentationDuration { get; init; } = TimeSpan.Zero;

        /// <summary>
        /// Gets the analytics duration.
        /// </summary>
        public TimeSpan AnalyticsDuration { get; init; } = TimeSpan.Zero;

        /// <summary>
        /// Gets a value indicating whether this instance has instrumentation.
        /// </summary>
        public bool HasInstrumentation { get; init; } = false;

        /// <summary>
        /// Gets the instrumentation data.
        /// </summary>
        public TelemetryInstrumentation? Instrumentation { get; init; } = new TelemetryInstrumentation();

        /// <summary>
        /// Gets a value indicating whether this instance has analytics.
        /// </summary>
        public bool HasAnalytics { get; init; } = false;

        /// <summary>
        /// Gets the analytics data
        /// </summary>
        public TelemetryAnalytics? Analytics { get; init; } = new TelemetryAnalytics();

        /// <summary>
        /// Gets a value indicating whether this instance has transmission.
        /// </summary>
        public bool HasTransmission { get; init; } = false;

        /// <summary>
        /// Gets the transmission data.
        /// </summary>
        public TelemetryTransmission? Transmission { get; init; } = new TelemetryTransmission();
    }
}
