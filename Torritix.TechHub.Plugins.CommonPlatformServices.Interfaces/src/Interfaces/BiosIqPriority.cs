namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Enum for BiosIqPriority.
/// </summary>
public enum BiosIqPriority
{
    /// <summary>
    /// Low Priority.
    /// </summary>
    Low,
    /// <summary>
    /// Medium Priority.
    /// </summary>
    Medium,
    /// <summary>
    /// High Priority.
    /// </summary>
    High,
    /// <summary>
    /// Critical Priority.
    /// </summary>
    Critical
}
