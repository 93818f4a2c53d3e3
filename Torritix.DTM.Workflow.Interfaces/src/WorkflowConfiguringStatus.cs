using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Indicates the workflow is being configured.
    /// Each step in the workflow may have different status.
    /// </summary>
    [Serializable]
    public class WorkflowConfiguringStatus : WorkflowStatus
    {
        public WorkflowConfiguringStatus(string message) : base(message) { }
        /// <summary>
        /// The default constructor delegates to the message constructor with a fixed configuring
        /// text.
        /// </summary>
        public WorkflowConfiguringStatus() : this("Workflow is being configured.") { }
    }
}
