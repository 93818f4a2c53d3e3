using System.Collections;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Finds the running plugins of an agent by the types they implement, and tells when plugins start
    /// and stop.
    /// </summary>
    public interface IPluginManager
    {
        event EventHandler<PluginsStartedEventArgs> PluginsStarted;

        event EventHandler<PluginsStoppedEventArgs> PluginsStopped;

        object FindPluginByType(Type type);

        IEnumerable FindPluginsByType(Type type);

        IEnumerable<T> FindPluginsByType<T>();

        T FindPluginByType<T>();

        T FindPluginByType<T>(PluginResolution resolution);

        /// <summary>
        /// The plugin of the type as <see cref="FindPluginByType{T}(PluginResolution)"/> finds it, or null.
        /// </summary>
        Task<IFrameworkPlugin> FindPluginByTypeAsync(Type type, PluginResolution resolution);
    }
}
