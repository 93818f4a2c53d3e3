namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Enumerates the workflow action types.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Runs the instrumentation specified in a workflow.
        /// </summary>
        RunCollections = 1,

        /// <summary>
        /// Runs the analyses specified in a workflow.
        /// </summary>
        RunAnalyses = 2,

        /// <summary>
        /// Runs the alerts defined in a workflow.
        /// </summary>
        RunComputedAlerts = 3,

        /// <summary>
        /// Transmits the collections of a workflow.
        /// </summary>
        TransmitCollections = 4,

        /// <summary>
        /// Transmits the analyses of a workflow.
        /// </summary>
        TransmitAnalyses = 5,

        /// <summary>
        /// Transmits the computation of alert a workflow.
        /// </summary>
        TransmitComputedAlerts = 6,

        /// <summary>
        /// Transmits the realtime alert of a workflow.
        /// </summary>
        TransmitRealtimeAlerts = 7,
    }
}
