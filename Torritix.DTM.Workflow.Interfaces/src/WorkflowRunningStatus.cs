using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Indicates the workflow is now running.
    /// Each step in the workflow may have different status.
    /// </summary>
    [Serializable]
    public class WorkflowRunningStatus : WorkflowStatus
    {
        public WorkflowRunningStatus(string message) : base(message) { }
        /// <summary>
        /// The default constructor delegates to the message constructor with a fixed running text.
        /// </summary>
        public WorkflowRunningStatus() : this("Workflow is running.") { }
    }
}
