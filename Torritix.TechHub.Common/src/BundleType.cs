namespace Torritix.TechHub.Common;

/// <summary>
/// Type of a bundle.
/// </summary>
public enum BundleType
{
    /// <summary>
    /// Standard bundle.
    /// </summary>
    Standard = 1,

    /// <summary>
    /// Computed alert bundle.
    /// </summary>
    ComputedAlert = 2,

    /// <summary>
    /// Real-time alert bundle.
    /// </summary>
    RealTimeAlert = 3,
}
