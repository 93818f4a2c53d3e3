namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Resolves a plugin that no local assembly holds, from plugins published elsewhere.
    /// </summary>
    public interface IDynamicPluginResolver
    {
        /// <summary>
        /// The plugin with that id, or null where none is published.
        /// </summary>
        Task<object> ResolvePluginAsync(Guid pluginId, Type interfaceType);
    }
}
