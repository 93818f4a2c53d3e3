namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Defines the well-known severities for a Custom Software Telemetry event
    /// </summary>
    public enum CustomSoftwareTelemetryEventSeverity
    {
        /// <summary>
        /// Indeterminate severity
        /// </summary>
        Unknown,
        /// <summary>
        /// Informational severity
        /// </summary>
        Info,
        /// <summary>
        /// Warning severity
        /// </summary>
        Warning,
        /// <summary>
        /// Error severity
        /// </summary>
        Error,
        /// <summary>
        /// Critical severity
        /// </summary>
        Critical, 
    }
}
