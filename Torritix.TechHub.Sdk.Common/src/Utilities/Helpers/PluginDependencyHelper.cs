using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Finds, through the agent's plugin manager, a plugin for each of the given types, and keeps the set current as
/// plugins start and stop. Each time a provider comes or goes, or a provider's initialization state changes,
/// typeInitialized is told the state of the whole set: Initialized once every type has a provider and every
/// provider that supports initialization notification says it is initialized, NotInitialized otherwise.
/// </summary>
public class PluginDependencyHelper
{
    private readonly IAgent _agent;
    private readonly IDtpLog _log;
    private readonly Type[] _types;
    private readonly Action<InitializationStateEventArgs> _typeInitialized;
    private readonly object _sync = new();
    private readonly Dictionary<Type, object> _providers = new();

    public PluginDependencyHelper(IAgent agent, IDtpLog log, Type type, Action<InitializationStateEventArgs> typeInitialized)
        : this(agent, log, new[] { type }, typeInitialized)
    {
    }

    public PluginDependencyHelper(IAgent agent, IDtpLog log, IEnumerable<Type> types, Action<InitializationStateEventArgs> typeInitialized)
    {
        ArgumentNullException.ThrowIfNull(agent);
        ArgumentNullException.ThrowIfNull(types);

        _agent = agent;
        _log = log;
        _types = types.ToArray();
        _typeInitialized = typeInitialized;

        _agent.PluginManager.PluginsStarted += OnPluginsStarted;
        _agent.PluginManager.PluginsStopped += OnPluginsStopped;

        // The providers already running are looked up off the constructor's thread: owners store this helper,
        // and what their callback reads, only after the constructor returns.
        Task.Run(() => UpdateProviders(null, null));
    }

    /// <summary>
    /// The provider found for <typeparamref name="T"/>, or null while there is none.
    /// </summary>
    public T GetPlugin<T>()
    {
        lock (_sync)
        {
            return _providers.TryGetValue(typeof(T), out var provider) ? (T)provider : default;
        }
    }

    private void OnPluginsStarted(object sender, PluginsStartedEventArgs e) => UpdateProviders(e?.ChangedPlugins, null);

    private void OnPluginsStopped(object sender, PluginsStoppedEventArgs e) => UpdateProviders(null, e?.ChangedPlugins);

    private void UpdateProviders(IReadOnlyCollection<IFrameworkPlugin> started, IReadOnlyCollection<IFrameworkPlugin> stopped)
    {
        var changed = false;
        lock (_sync)
        {
            foreach (var type in _types)
            {
                if (_providers.TryGetValue(type, out var current))
                {
                    if (stopped?.Contains(current) != true)
                    {
                        continue;
                    }

                    Unsubscribe(current);
                    _providers.Remove(type);
                    changed = true;
                    _log?.Trace($"Provider of {type.Name} stopped");
                }

                var provider = started?.FirstOrDefault(type.IsInstanceOfType) ?? Find(type);
                if (provider is null || stopped?.Contains(provider) == true)
                {
                    continue;
                }

                _providers[type] = provider;
                Subscribe(provider);
                changed = true;
                _log?.Trace($"Provider of {type.Name} found: {provider.GetType().FullName}");
            }
        }

        if (changed)
        {
            Notify();
        }
    }

    private object Find(Type type)
    {
        try
        {
            return _agent.PluginManager.FindPluginByType(type);
        }
        catch (Exception ex)
        {
            _log?.Debug(ex, $"Looking up a provider of {type.Name} failed");
            return null;
        }
    }

    private void Subscribe(object provider)
    {
        if (provider is IInitializationNotificationSupport notifying)
        {
            notifying.InitializationStateNotification += OnProviderInitializationStateNotification;
        }
    }

    private void Unsubscribe(object provider)
    {
        if (provider is IInitializationNotificationSupport notifying)
        {
            notifying.InitializationStateNotification -= OnProviderInitializationStateNotification;
        }
    }

    private void OnProviderInitializationStateNotification(object sender, InitializationStateEventArgs e) => Notify();

    private void Notify()
    {
        Task.Run(async () =>
        {
            try
            {
                var state = await CurrentStateAsync().ConfigureAwait(false);
                _log?.Trace($"Providers of {string.Join(", ", _types.Select(t => t.Name))}: {state}");
                _typeInitialized?.Invoke(new InitializationStateEventArgs(state));
            }
            catch (Exception ex)
            {
                _log?.Warning(ex, "Handling a change of the plugin providers failed");
            }
        });
    }

    private async Task<InitializationState> CurrentStateAsync()
    {
        object[] providers;
        lock (_sync)
        {
            if (_providers.Count < _types.Length)
            {
                return InitializationState.NotInitialized;
            }

            providers = _providers.Values.Distinct().ToArray();
        }

        foreach (var notifying in providers.OfType<IInitializationNotificationSupport>())
        {
            if (await notifying.GetCurrentInitializationStateAsync().ConfigureAwait(false) != InitializationState.Initialized)
            {
                return InitializationState.NotInitialized;
            }
        }

        return InitializationState.Initialized;
    }
}
