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

        /// <summary>
        /// The plugins of the type as <see cref="FindPluginsByType(Type, PluginResolution)"/> finds them.
        /// </summary>
        List<T> FindPluginsByType<T>(PluginResolution resolution);

        IEnumerable<IFrameworkPlugin> FindPluginsByType(Type type, PluginResolution resolution);

        T FindPluginByType<T>();

        T FindPluginByType<T>(PluginResolution resolution);

        /// <summary>
        /// The plugin of the type as <see cref="FindPluginByType{T}(PluginResolution)"/> finds it, or null.
        /// </summary>
        object FindPluginByType(Type type, PluginResolution resolution);

        /// <summary>
        /// The plugin of the type as <see cref="FindPluginByType{T}(PluginResolution)"/> finds it, or null.
        /// </summary>
        Task<IFrameworkPlugin> FindPluginByTypeAsync(Type type, PluginResolution resolution);

        Task<T> FindPluginByTypeAsync<T>(PluginResolution resolution);

        /// <summary>
        /// The plugin of the type as <see cref="FindPluginByType{T}()"/> finds it, or null.
        /// </summary>
        Task<T> FindPluginByTypeAsync<T>() => Task.FromResult(FindPluginByType<T>());

        /// <summary>
        /// Creates the plugins of type <typeparamref name="T"/> in the assemblies that the sources find,
        /// as the agent creates its own, without starting them.
        /// </summary>
        IEnumerable<T> LoadPluginsFromSources<T>(params PluginSource.PluginSource<T>[] sources);

        /// <summary>
        /// Starts the plugins as the agent starts its own; returns those that started.
        /// </summary>
        List<IFrameworkPlugin> StartPlugins(IEnumerable<IFrameworkPlugin> plugins);

        void RegisterDynamicPluginResolver(IDynamicPluginResolver resolver);

        void UnregisterDynamicPluginResolver(IDynamicPluginResolver resolver);
    }
}
