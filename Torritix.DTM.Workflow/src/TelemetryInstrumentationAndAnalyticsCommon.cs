namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// The telemetry instrumentation and analytics common base class.
    /// </summary>
    public abstract class TelemetryInstrumentationAndAnalyticsCommon
    {
        /// <summary>
        /// Gets the time duration of the entire workflow.
        /// </summary>
        public TimeSpan WorkflowDuration { get; init; }
    }
}
