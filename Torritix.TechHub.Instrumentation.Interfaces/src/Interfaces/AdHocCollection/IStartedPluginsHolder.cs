namespace Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;

/// <summary>
/// Holds the plugins of type <typeparamref name="T"/> that have been started.
/// </summary>
public interface IStartedPluginsHolder<out T>
{
    IEnumerable<T> StartedPlugins { get; }
}
