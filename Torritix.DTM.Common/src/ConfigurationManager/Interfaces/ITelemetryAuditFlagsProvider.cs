namespace Torritix.DTM.ConfigurationManager.Interfaces;

/// <summary>
/// The audit flags that telemetry is marked with; the configuration manager publishes it.
/// </summary>
public interface ITelemetryAuditFlagsProvider
{
    /// <summary>
    /// True when the device is managed by the client device manager.
    /// </summary>
    Task<bool> RetrieveClientDeviceManagerEnabledAsync(CancellationToken ct = default);
}
