namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Defines available version resolution behaviors.
/// </summary>
public enum VersionResolutionBehavior
{
    /// <summary>
    /// Only the minor version must match.
    /// </summary>
    MinorVersionAny,

    /// <summary>
    /// Both the minor and patch versions must match exactly.
    /// </summary>
    MinorVersionExact,
}
