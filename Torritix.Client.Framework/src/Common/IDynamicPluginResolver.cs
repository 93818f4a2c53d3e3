namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Resolves a plugin that no local assembly holds, from plugins published elsewhere.
    /// </summary>
    public interface IDynamicPluginResolver
    {
        /// <summary>
        /// The plugin with that id, or with the interface alone where the id is empty, as it implements
        /// the interface; null where none is published.
        /// </summary>
        Task<object> ResolvePluginAsync(Guid pluginId, Type interfaceType);
    }
}
