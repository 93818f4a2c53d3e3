namespace Torritix.DTM.Workflow
{
    using Torritix.TechHub.Common;
    using System;

    /// <summary>
    /// The exception that is thrown when a workflow has failed its transmission.
    /// </summary>
    [Serializable]
    public class WorkflowFailedTransmissionStatus : WorkflowStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowFailedTransmissionStatus"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public WorkflowFailedTransmissionStatus(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Gets the name of the transmission schedule this collection is to be transmitted under.
        /// </summary>
        public string ScheduleName { get; }

        /// <summary>
        /// Gets the transmission schedule time of the workflow.
        /// </summary>
        public TransmissionScheduleTime TransmissionScheduleTime { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowFailedTransmissionStatus"/> class with default message.
        /// </summary>
        public WorkflowFailedTransmissionStatus()
            : this("Workflow has failed during transmission.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowFailedTransmissionStatus"/> class with the transmission schedule details.
        /// </summary>
        /// <param name="scheduleName">The name of the transmission schedule this collection is to be transmitted under.</param>
        /// <param name="transmissionSchedule">The transmission schedule time of the workflow.</param>
        public WorkflowFailedTransmissionStatus(string scheduleName, TransmissionScheduleTime transmissionSchedule)
            : this()
        {
            // Get-only properties are assigned only in this constructor, so a status built from a
            // message alone carries no schedule name and a default schedule time. The message here
            // is always the default failure text.
            this.ScheduleName = scheduleName;
            // The schedule time is stored as passed and is not checked, so this status reports
            // whatever schedule the caller names.
            this.TransmissionScheduleTime = transmissionSchedule;
        }
    }
}
