namespace Torritix.TechHub.Common;

/// <summary>
/// The state of a transmission, in the order a transmission goes through them; the number is what
/// is persisted, and a later state compares greater than an earlier one.
/// </summary>
public enum TransmissionState
{
    /// <summary>
    /// Accepted and queued for transmission.
    /// </summary>
    Queued,

    /// <summary>
    /// Waiting to be transmitted again later.
    /// </summary>
    Waiting,

    /// <summary>
    /// Transmitted.
    /// </summary>
    Completed,

    /// <summary>
    /// The transmission failed.
    /// </summary>
    Failed,

    /// <summary>
    /// The transmission was cancelled.
    /// </summary>
    Cancelled,
}
