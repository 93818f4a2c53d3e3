namespace NGA.Manager.Interfaces;

/// <summary>
/// The user's consent to send telemetry, as the telemetry consent plugin keeps it.
/// </summary>
public interface ITelemetryConsent
{
    /// <summary>
    /// Raised when the consent changes.
    /// </summary>
    event EventHandler TelemetryConsentChanged;

    /// <summary>
    /// Throws GetTelemetryConsentException when the consent can't be read.
    /// </summary>
    Task<bool> GetTelemetryConsentAsync();

    Task UpdateTelemetryConsentAsync(bool consent, CancellationToken cancellationToken = default);
}
