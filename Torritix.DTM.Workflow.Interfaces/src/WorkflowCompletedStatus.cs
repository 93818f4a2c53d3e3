using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Indicates the workflow is complete. This can be from success or failure.
    /// </summary>
    [Serializable]
    public class WorkflowCompletedStatus : WorkflowStatus
    {
        public WorkflowCompletedStatus(string message) : base(message) { }

        /// <summary>
        /// Used for success and failure alike. The default text does not tell them apart.
        /// </summary>
        public WorkflowCompletedStatus() : this("Workflow is complete.") { }
    }
}
