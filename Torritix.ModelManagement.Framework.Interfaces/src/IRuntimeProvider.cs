namespace Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

/// <summary>
/// Represents a runtime provider.
/// </summary>
public interface IRuntimeProvider
{
    /// <summary>
    /// Gets the name of the plugin owning the plugin client.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the name of the plugin client.
    /// </summary>
    string ProviderName { get; }

    /// <summary>
    /// Gets the version of the plugin client.
    /// </summary>
    Version ProviderVersion { get; }

    /// <summary>
    /// Gets the ID of the plugin owning the plugin client.
    /// </summary>
    PluginId PluginId { get; }

    /// <summary>
    /// Gets the version of the plugin owning the plugin client.
    /// </summary>
    Version PluginVersion { get; }
}
