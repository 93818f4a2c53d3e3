namespace Torritix.DTM.Workflow
{
    using System;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    /// <summary>
    /// Provides a workflow status update.
    /// </summary>
    [Serializable]
    public class WorkflowStatusChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowStatusChangeEventArgs"/> class.
        /// </summary>
        /// <param name="workflowId">
        /// The workflow identifier.
        /// </param>
        /// <param name="workflowStatus">
        /// The workflow status.
        /// </param>
        public WorkflowStatusChangeEventArgs(WorkflowId workflowId, WorkflowStatus workflowStatus)
            : base()
        {
            // Both values are stored as given with no null check; the status is taken by
            // reference, so subscribers see the same instance the publisher passed.
            this.WorkflowId = workflowId;
            // Get-only properties make these arguments fixed once raised, so every observer of one
            // change reads the same identifier and status.
            this.WorkflowStatus = workflowStatus;
        }

        /// <summary>
        /// Gets the workflow identifier.
        /// </summary>
        /// <value>
        /// The workflow identifier.
        /// </value>
        public WorkflowId WorkflowId { get; }

        /// <summary>
        /// Gets the workflow status.
        /// </summary>
        /// <value>
        /// The workflow status.
        /// </value>
        public WorkflowStatus WorkflowStatus { get; }
    }
}
