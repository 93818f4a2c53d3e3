namespace Torritix.ModelManagement.Framework.ModelManagerPlugin;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;

/// <summary>
/// The model manager that the model management sub-agent publishes and the SDK plugin finds by
/// <see cref="IModelManager"/>. It keeps a registry of the model plugins that the agent starts
/// (each initialized once and described by its <see cref="ModelPluginInfo"/>), resolves a model id
/// and interface version to the descriptor and the plugins that serve it, and hands out an
/// <see cref="IModel"/> that runs jobs on the plugin that the model resolution plugin picks for
/// the constraints of each call.
/// </summary>
[Plugin(PluginId, PluginName, Version = PluginVersion, Description = PluginDescription)]
[PluginRequires(Id = ModelResolutionPluginId)]
public class ModelManagerPlugin : IModelManager, IAgentPlugin, IFrameworkPluginConditionNotification
{
    #region Globals
    private const string PluginId = "{118d4655-9ffb-48c2-8bb6-d3ef2abcc496}";
    private const string PluginName = "ModelManagerPlugin";
    private const string PluginVersion = "1.0.0.0";
    private const string PluginDescription = "Registers the model plugins and resolves models for the SDK";
    private const string LogId = "MMFManager";
    private const string ModelResolutionPluginId = "{547259D2-BDC1-4EBC-A1DF-C71BA1DBAB01}";

    private readonly ILog _log;
    private readonly IPluginManager _pluginManager;
    private readonly IModelResolution _modelResolution;
    private readonly object _sync = new();

    /// <summary>
    /// The initialized model plugins with their descriptions.
    /// </summary>
    private readonly Dictionary<IModelPlugin, ModelPluginInfo> _registry = new();

    /// <summary>
    /// The model plugins registered or being registered, so each is initialized once.
    /// </summary>
    private readonly HashSet<IModelPlugin> _known = new();

    /// <summary>
    /// Registrations still running; a lookup waits for them, so a plugin that has just started is found.
    /// </summary>
    private readonly List<Task> _registrations = new();

    private readonly CancellationTokenSource _stopping = new();
    #endregion

    public ModelManagerPlugin(IAgent agent, IModelResolution modelResolution)
    {
        _log = agent.CreateLogger(LogId, typeof(ModelManagerPlugin));
        _pluginManager = agent.PluginManager;
        _modelResolution = modelResolution;
    }

    public event EventHandler PluginConditionChangeHandler;

    public PluginCondition PluginCondition { get; private set; } = new CreatedPluginCondition();

    public AgentPluginInfo GetAgentPluginInfo()
    {
        return new AgentPluginInfo
        {
            PluginGuid = new Guid(PluginId),
            PluginName = PluginName,
            PluginVersion = PluginVersion,
            PluginDescription = PluginDescription,
        };
    }

    /// <summary>
    /// Registers the model plugins already started and those that start later, then reports running.
    /// </summary>
    public void OnStartPlugin()
    {
        _pluginManager.PluginsStarted += PluginManager_PluginsStarted;
        _pluginManager.PluginsStopped += PluginManager_PluginsStopped;
        Register(_pluginManager.FindPluginsByType<IModelPlugin>(PluginResolution.ActiveOnly));
        SetCondition(new PluginRunningCondition());
    }

    public void OnStopPlugin()
    {
        _pluginManager.PluginsStarted -= PluginManager_PluginsStarted;
        _pluginManager.PluginsStopped -= PluginManager_PluginsStopped;
        _stopping.Cancel();
        List<IModelPlugin> plugins;
        lock (_sync)
        {
            plugins = _known.ToList();
            _known.Clear();
            _registry.Clear();
        }

        foreach (var plugin in plugins)
        {
            Uninitialize(plugin);
        }

        SetCondition(new PluginStoppedCondition());
    }

    public Task<PluginCondition> CurrentConditionAsync()
    {
        return Task.FromResult(PluginCondition);
    }

    /// <summary>
    /// Resolves the model: the descriptors of the registered plugins with this model id and major version,
    /// of the same minor version (<see cref="VersionResolutionBehavior.MinorVersionExact"/>) or of this
    /// minor version or a later one (<see cref="VersionResolutionBehavior.MinorVersionAny"/>); the highest
    /// of them is taken with every plugin that serves it.
    /// </summary>
    public async Task<IModel> GetModelAsync(ModelId modelId, InterfaceVersion version, VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct)
    {
        Task[] pending;
        lock (_sync)
        {
            pending = _registrations.ToArray();
        }

        await Task.WhenAll(pending).WaitAsync(ct).ConfigureAwait(false);

        List<(IModelPlugin Plugin, ModelPluginInfo Info, ModelDescriptor Descriptor)> matches;
        lock (_sync)
        {
            matches = _registry
                .SelectMany(r => r.Value.ModelDescriptors.Values.Select(d => (r.Key, r.Value, d)))
                .Where(m => m.d.ModelId == modelId && m.d.Version.Major == version.Major &&
                            (versionResolutionBehavior == VersionResolutionBehavior.MinorVersionAny
                                ? m.d.Version.Minor >= version.Minor
                                : m.d.Version.Minor == version.Minor))
                .ToList();
        }

        if (matches.Count == 0)
        {
            throw new ModelNotFoundException($"Model {modelId} version {version.Major}.{version.Minor} not found");
        }

        var descriptor = matches.Select(m => m.Descriptor).MaxBy(d => d.Version);
        var plugins = matches.Where(m => m.Descriptor.Version == descriptor.Version).Select(m => (m.Plugin, m.Info)).ToList();
        _log.Debug($"Model {descriptor.Name} {modelId} {descriptor.Version.Major}.{descriptor.Version.Minor} resolved to {plugins.Count} plugin(s)");
        return new Model(descriptor, versionResolutionBehavior, plugins, _modelResolution, _log);
    }

    #region Private Methods

    private void PluginManager_PluginsStarted(object sender, PluginsStartedEventArgs e)
    {
        Register(e.ChangedPlugins.OfType<IModelPlugin>());
    }

    private void PluginManager_PluginsStopped(object sender, PluginsStoppedEventArgs e)
    {
        foreach (var plugin in e.ChangedPlugins.OfType<IModelPlugin>())
        {
            bool removed;
            lock (_sync)
            {
                removed = _known.Remove(plugin);
                _registry.Remove(plugin);
            }

            if (removed)
            {
                Uninitialize(plugin);
            }
        }
    }

    private void Register(IEnumerable<IModelPlugin> plugins)
    {
        foreach (var plugin in plugins)
        {
            lock (_sync)
            {
                if (!_known.Add(plugin))
                {
                    continue;
                }

                var registration = RegisterAsync(plugin, _stopping.Token);
                _registrations.Add(registration);
                registration.ContinueWith(t =>
                {
                    lock (_sync)
                    {
                        _registrations.Remove(t);
                    }
                }, TaskScheduler.Default);
            }
        }
    }

    /// <summary>
    /// Initializes the plugin and records its description; a plugin that fails to initialize stays out.
    /// </summary>
    private async Task RegisterAsync(IModelPlugin plugin, CancellationToken ct)
    {
        try
        {
            await plugin.InitializeAsync(ct).ConfigureAwait(false);
            var info = await plugin.GetModelPluginInfoAsync(ct).ConfigureAwait(false);
            lock (_sync)
            {
                _registry[plugin] = info;
            }

            _log.Info($"Model plugin {info.Name} {info.PluginId} registered with {info.ModelDescriptors.Count} model(s)");
        }
        catch (Exception ex)
        {
            _log.Error(ex, $"Model plugin {plugin.GetType().FullName} failed to initialize");
        }
    }

    private void Uninitialize(IModelPlugin plugin)
    {
        try
        {
            plugin.UninitializeAsync(CancellationToken.None).GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            _log.Error(ex, $"Model plugin {plugin.GetType().FullName} failed to uninitialize");
        }
    }

    private void SetCondition(PluginCondition condition)
    {
        PluginCondition = condition;
        PluginConditionChangeHandler?.Invoke(this, EventArgs.Empty);
    }

    #endregion
}
