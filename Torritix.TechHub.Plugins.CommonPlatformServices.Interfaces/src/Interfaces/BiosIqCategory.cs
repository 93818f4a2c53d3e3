namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Enum For BiosIqCategory.
/// </summary>
public enum BiosIqCategory
{
    /// <summary>
    /// Retrieves system information.
    /// </summary>
    Info,
    /// <summary>
    /// Indicates that a problem was encountered.
    /// </summary>
    Warning,
    /// <summary>
    /// Indicates a critical error.
    /// </summary>
    Error
}
