namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents callback methods for a specific client application ID.
    /// </summary>
    public interface IWorkflowObserverActionProvider<T>
        where T : class
    {
        /// <summary>
        /// Handles the workflowStatus update.
        /// </summary>
        void WorkflowStatusChanged(T args);
    }
}
