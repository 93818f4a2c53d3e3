using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Initial state when a workflow is created but not yet started.
    /// </summary>
    [Serializable]
    public class WorkflowUnknownStatus : WorkflowStatus
    {
        public WorkflowUnknownStatus(string message) : base(message) { }
        /// <summary>
        /// The parameterless form chains to the message constructor with default text.
        /// </summary>
        public WorkflowUnknownStatus() : this("Workflow status is unknown.") { }
    }
}
