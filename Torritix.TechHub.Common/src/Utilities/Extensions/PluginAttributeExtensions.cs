using Torritix.Client.Framework.Common.Annotations;

namespace Torritix.TechHub.Common.Utilities.Extensions;

/// <summary>
/// The id and version that a plugin attribute gives as text.
/// </summary>
public static class PluginAttributeExtensions
{
    /// <summary>
    /// The plugin's GUID; throws when the id is no GUID.
    /// </summary>
    public static Guid GetId(this PluginAttribute pluginAttribute) => new(pluginAttribute.Id);

    /// <summary>
    /// The plugin's version; an attribute that gives none has version 0.0.
    /// </summary>
    public static Version GetVersion(this PluginAttribute pluginAttribute) =>
        pluginAttribute.Version is null ? new Version(0, 0) : new Version(pluginAttribute.Version);
}
