namespace Torritix.TechHub.Common;

/// <summary>
/// Enumerates the possible reasons why data might not have been transmitted.
/// </summary>
public enum NonTransmissionReasonEnum
{
    /// <summary>
    /// No telemetry consent has been provided.
    /// </summary>
    NoTelemetryConsent = 0,

    /// <summary>
    /// There's nothing to upload.
    /// </summary>
    NoUploadableData = 1,

    /// <summary>
    /// Transmission Manager encountered an internal error.
    /// </summary>
    DtpInternalError = 2,
}
