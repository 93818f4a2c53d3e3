namespace Torritix.DTM.Workflow
{
    using System;

    /// <summary>
    /// The exception that is thrown when the workflow has failed.
    /// </summary>
    [Serializable]
    public class WorkflowFailedStatus : WorkflowStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowFailedStatus"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public WorkflowFailedStatus(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowFailedStatus"/> class with default message.
        /// </summary>
        public WorkflowFailedStatus()
            : this("Workflow has failed.")
        {
        }
    }
}
