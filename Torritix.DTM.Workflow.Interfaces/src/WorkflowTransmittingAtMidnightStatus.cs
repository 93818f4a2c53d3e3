namespace Torritix.DTM.Workflow
{
    using Torritix.TechHub.Common;
    using System;

    /// <summary>
    /// The exception that is thrown when the workflow is transmitting At Midnight.
    /// </summary>
    [Serializable]
    public class WorkflowTransmittingAtMidnightStatus : WorkflowStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowTransmittingAtMidnightStatus"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public WorkflowTransmittingAtMidnightStatus(string message)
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
        /// Initializes a new instance of the <see cref="WorkflowTransmittingAtMidnightStatus"/> class with default message.
        /// </summary>
        public WorkflowTransmittingAtMidnightStatus()
            : this("Workflow data is being transmitted at Midnight.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowTransmittingAtMidnightStatus"/> class with the transmission schedule details.
        /// </summary>
        /// <param name="scheduleName">The name of the transmission schedule this collection is to be transmitted under.</param>
        /// <param name="transmissionSchedule">The transmission schedule time of the workflow.</param>
        public WorkflowTransmittingAtMidnightStatus(string scheduleName, TransmissionScheduleTime transmissionSchedule)
            : this()
        {
            // These properties are get-only, so they can be set only here; the message-only
            // constructors leave them null or default. The message always stays the midnight
            // default set by the chained constructor, whatever schedule is passed.
            this.ScheduleName = scheduleName;
            // The schedule time is stored as given, with no check against the midnight message, so
            // a caller can pair this status with any schedule time value.
            this.TransmissionScheduleTime = transmissionSchedule;
        }
    }
}
