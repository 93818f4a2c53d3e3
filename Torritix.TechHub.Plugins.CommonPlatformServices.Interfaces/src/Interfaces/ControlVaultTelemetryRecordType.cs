namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// See SaControlVaultTelemetryRecordType.h for mapping
/// </summary>
public enum ControlVaultTelemetryRecordType : short
{
    /// <summary>
    /// Stored as short; values must stay within 16 bits.
    /// </summary>
    Unknown = 0,
    FingerprintEnroll = 1,
    AuthenticationResult = 2,
    AuthenticationPerformance = 3
}
