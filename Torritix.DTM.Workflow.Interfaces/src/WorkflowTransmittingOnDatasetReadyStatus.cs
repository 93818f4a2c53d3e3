using Torritix.TechHub.Common;
using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Indicates the workflow is moving on to transmission.
    /// </summary>
    [Serializable]
    public class WorkflowTransmittingOnDatasetReadyStatus : WorkflowStatus
    {
        public WorkflowTransmittingOnDatasetReadyStatus(string message) : base(message)
        {
        }

        public WorkflowTransmittingOnDatasetReadyStatus() : this("Workflow data is being transmitted on WorkflowTransmittingOnDatasetReadyStatus.") { }

        /// <summary>
        /// Populated if the transmission was scheduled rather than immediately requested.
        /// </summary>
        public string? ScheduleName { get; }

        /// <summary>
        /// Get-only. It is assigned only by the two-argument constructor.
        /// </summary>
        public TransmissionScheduleTime? TransmissionScheduleTime { get; }

        /// <param name="scheduleName">Name of the macro-schedule, or "On-Demand"</param>
        /// <param name="transmissionSchedule">Identifier of the time (macro/micro schedule)</param>
        public WorkflowTransmittingOnDatasetReadyStatus(string scheduleName, TransmissionScheduleTime transmissionSchedule) : this()
        {
            // The constructor chains to this() first, so the default message is already set.
            // Through the other constructors, ScheduleName and TransmissionScheduleTime stay null.
            ScheduleName = scheduleName;
            TransmissionScheduleTime = transmissionSchedule;
        }
    }
}
