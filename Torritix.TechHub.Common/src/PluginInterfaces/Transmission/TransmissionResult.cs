namespace Torritix.TechHub.Common.PluginInterfaces.Transmission;

/// <summary>
/// Enum for transmission result.
/// </summary>
public enum TransmissionResult
{
    /// <summary>
    /// Initial value.
    /// </summary>
    None,

    /// <summary>
    /// Transmission was successfully.
    /// </summary>
    Success,

    /// <summary>
    /// Transmission failed, retry sending immediately.
    /// </summary>
    FailureRetryImmediately,

    /// <summary>
    /// Transmission failed, retry sending later.
    /// </summary>
    FailureRetryLater,

    /// <summary>
    /// Transmission failed, ignore.
    /// </summary>
    FailureIgnore
}
