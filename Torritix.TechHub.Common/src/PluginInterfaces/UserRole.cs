namespace Torritix.TechHub.Common.PluginInterfaces;

/// <summary>
/// User roles. Keep this in line with the corresponding app-facing object.
/// </summary>
public enum UserRole
{
    /// <summary>
    /// Role wasn't configured.
    /// </summary>
    NonAdmin = 1,

    /// <summary>
    /// Role was configured to admin.
    /// </summary>
    Admin = 2,

    /// <summary>
    /// The product itself, changing a state on its own behalf.
    /// </summary>
    Internal,

    /// <summary>
    /// Same as <see cref="Admin"/>.
    /// </summary>
    Administrator = Admin
}
