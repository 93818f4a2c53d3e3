using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Indicates the workflow has been deemed viable and will execute. 
    /// </summary>
    [Serializable]
    public class WorkflowPendingStatus : WorkflowStatus
    {
        public WorkflowPendingStatus(string message) : base(message) { }
        /// <summary>
        /// Without arguments, the message constructor receives the fixed pending text.
        /// </summary>
        public WorkflowPendingStatus() : this("Workflow execution is pending.") { }
    }
}
