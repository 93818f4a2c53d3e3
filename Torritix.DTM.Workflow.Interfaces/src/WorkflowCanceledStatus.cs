namespace Torritix.DTM.Workflow
{
    using System;

    /// <summary>
    /// The exception that is thrown when the workflow was cancelled.
    /// </summary>
    [Serializable]
    public class WorkflowCanceledStatus : WorkflowStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowCanceledStatus"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public WorkflowCanceledStatus(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowCanceledStatus"/> class with default message.
        /// </summary>
        public WorkflowCanceledStatus()
            : this("Workflow was cancelled.")
        {
        }
    }
}
