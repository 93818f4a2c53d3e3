namespace Torritix.TechHub.Common;

/// <summary>
/// When a transmission is scheduled.
/// </summary>
public enum TransmissionScheduleTime
{
    /// <summary>
    /// Realtime.
    /// </summary>
    Realtime = 0,

    /// <summary>
    /// When the workflow dataset is ready.
    /// </summary>
    OnWorkflowDatasetReady = 1,

    /// <summary>
    /// At midnight.
    /// </summary>
    Midnight = 2,
}
