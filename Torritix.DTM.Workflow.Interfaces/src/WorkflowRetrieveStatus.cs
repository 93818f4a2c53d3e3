using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Indicates the workflow is being retrieved.
    /// </summary>
    [Serializable]
    public class WorkflowRetrieveStatus : WorkflowStatus
    {
        public WorkflowRetrieveStatus(string message) : base(message) { }
        /// <summary>
        /// Without arguments, the message constructor receives the fixed retrieval text.
        /// </summary>
        public WorkflowRetrieveStatus() : this("Workflow data is being retrieved.") { }
    }
}
