namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// See SaControlVaultTelemetryVendorName.h for mapping
/// </summary>
public enum ControlVaultVendorName : short
{
    /// <summary>
    /// Stored as short; 0 is the fallback when no vendor is recognised.
    /// </summary>
    Unknown = 0,
    Broadcom = 1
}
