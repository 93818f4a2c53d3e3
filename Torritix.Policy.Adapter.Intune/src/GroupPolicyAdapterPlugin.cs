/*
 * Wraps a registry-backed policy configuration provider as a global policy adapter inside the
 * agent's plugin lifecycle. The constructor builds the plugin info, logger and provider, and
 * starts the provider's asynchronous initialization right away. OnStartPlugin later waits up to 30
 * seconds for that task and sets the running or error condition from the outcome. Every condition
 * change goes through a locked property that also raises PluginConditionChangeHandler, and
 * ConfigurationProvider hands out the provider only while the condition is running. OnStopPlugin
 * marks the plugin stopped and disposes the provider.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Policy.Manager.Common;
using Torritix.Policy.Manager.Interfaces;
using Microsoft;
using Microsoft.Extensions.Configuration;
using System.Reflection;
using System.Runtime.Versioning;

namespace Torritix.Policy.Adapter.Intune;

/// <summary>
/// Exposes the registry-backed policy provider as a global adapter. Initialization starts in the
/// constructor, and OnStartPlugin blocks until it finishes or the initialization timeout elapses.
/// </summary>
[SupportedOSPlatform("windows")]
[Plugin("{7D981299-2BCA-4DF0-9F09-C7267FF8C20B}",
    PluginName,
    PluginOrderGroupType.Fourth,
    Version = "1.0.0")]
[Descriptor(Description = "This plugin implements GroupPolicyAdapter Plugin.")]
[Publisher(Name = "Torritix Inc.",
    Website = "https://www.torritix.example",
    Support = "https://www.torritix.example/support/")]
public class GroupPolicyAdapterPlugin : IAgentPlugin, IPolicyAdapter
{
    #region Private fields
    private const string PluginName = nameof(GroupPolicyAdapterPlugin);

    private readonly IRegistryWrapper _RegistryWrapper;
    private readonly ILog _Log;
    private readonly IAgent _Agent;

    /// <summary>
    /// Filled lazily by GetAgentPluginInfo on first call and reused on every later call.
    /// </summary>
    private AgentPluginInfo? _agentPluginInfo;
    private IGroupPolicyConfigurationProvider? _groupPolicyConfigurationProvider;
    /// <summary>
    /// Set once by StartConfigurationProviderInitialization in the constructor; OnStartPlugin and
    /// Dispose dereference it without a null check, relying on that order.
    /// </summary>
    private Task? _initializationTask;
    private PluginCondition? _PluginCondition;

    private readonly Guid _AdapterId = new("0C411E10-C210-4BFF-A727-EF52D6127E09");
    private readonly string _GroupPolicyRegistryPath = $"SOFTWARE\\Policies\\Torritix";
    private readonly object _SyncObject = new();
    /// <summary>
    /// 30 seconds gives 30000 ms, the wait limit used by OnStartPlugin.
    /// </summary>
    private readonly int _InitializationTimeoutInMilliseconds = (int)TimeSpan.FromSeconds(30).TotalMilliseconds;
    /// <summary>
    /// Its token is passed to the provider's InitializeAsync; Dispose cancels it only while the
    /// task status is Running.
    /// </summary>
    private readonly CancellationTokenSource _InitializationCTS = new();
    #endregion

    #region public constructor
    public GroupPolicyAdapterPlugin(IAgent agent) : this(agent, null)
    {
    }

    public GroupPolicyAdapterPlugin(IAgent agent, IGroupPolicyConfigurationProvider? groupPolicyConfigurationProvider, IRegistryWrapper? registryWrapper = null)
    {
        // A null wrapper falls back to LocalMachine. The wrapper and the logger must be assigned
        // before StartConfigurationProviderInitialization, because a provider created there
        // receives both; an injected provider is used as is.
        _RegistryWrapper = registryWrapper ?? RegistryWrapper.LocalMachine;
        // Runs before _Log exists; the PluginName it reads from the Plugin attribute names the
        // logger.
        _agentPluginInfo = GetAgentPluginInfo();
        _Log = agent.CreateLogger(_agentPluginInfo.PluginName, GetType());
        _Agent = agent;
        _groupPolicyConfigurationProvider = groupPolicyConfigurationProvider;
        StartConfigurationProviderInitialization();
    }
    #endregion

    #region public methods
    /// <summary>
    /// Builds the info once from attributes: PluginAttribute supplies name, GUID, API version and a
    /// first description, the executing assembly supplies the plugin version, and a
    /// DescriptorAttribute, when present, overrides the description. Without a PluginAttribute the
    /// name and GUID stay at their defaults.
    /// </summary>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        if (_agentPluginInfo == null)
        { 
            _agentPluginInfo = new AgentPluginInfo();

            if (GetType().GetCustomAttribute(typeof(PluginAttribute), true) is PluginAttribute pluginAttribute)
            {
                _agentPluginInfo.PluginName = pluginAttribute.Name;
                _agentPluginInfo.PluginGuid = new Guid(pluginAttribute.Id);
                _agentPluginInfo.PluginApiVersion = pluginAttribute.Version;
                _agentPluginInfo.PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                _agentPluginInfo.PluginDescription = pluginAttribute.Description;
            }
            if (GetType().GetCustomAttribute(typeof(DescriptorAttribute), true) is DescriptorAttribute descriptorAttribute)
            {
                _agentPluginInfo.PluginDescription = descriptorAttribute.Description;
            }
        }
        return _agentPluginInfo;
    }

    public void OnStartPlugin()
    {
        // If we're already disposed... nothing to do
        if (IsDisposed)
            return;

        _Log?.Info($"OnStartPlugin - Plugin {PluginName} is starting.");
        try
        {   // wait for the task
            // WaitAll returns false on timeout, which is turned into a TimeoutException; a faulted
            // or cancelled initialization instead throws an AggregateException, whose inner
            // exceptions are logged one by one below.
            if (!Task.WaitAll(new[] { _initializationTask! }, _InitializationTimeoutInMilliseconds))
                throw new TimeoutException($"Initialization did not complete within {_InitializationTimeoutInMilliseconds} ms.");
            PluginCondition = new PluginRunningCondition();
            _Log?.Info($"OnStartPlugin - Plugin {PluginName} started.");
        }
        catch (Exception initEx)
        {
            // Any failure, the timeout included, leaves the error condition, so
            // ConfigurationProvider keeps returning null.
            PluginCondition = new PluginErrorCondition();
            _Log?.Error(initEx, $"OnStartPlugin - Plugin {PluginName} failed to initialize.");
            if (initEx is AggregateException ae)
                foreach (var innerEx in ae.InnerExceptions)
                    _Log?.Error(innerEx, $"OnStartPlugin - Exception thrown during initialization.");
        }
    }

    public void OnStopPlugin()
    {
        // If we're already disposed... nothing to do
        if (IsDisposed)
            return;

        // The stopped condition is set, and its event raised, before Dispose, since Dispose itself
        // does not change the condition.
        PluginCondition = new PluginStoppedCondition();
        _Log?.Info($"OnStopPlugin - Plugin {PluginName} is stopping.");
        Dispose();
    }
    #endregion

    #region IFrameworkPlugin
    /// <summary>
    /// Reads and writes share _SyncObject; the setter raises PluginConditionChangeHandler through
    /// AsyncFireAndForget while still holding the lock.
    /// </summary>
    private PluginCondition PluginCondition
    {
        get
        {
            lock (_SyncObject)
                return _PluginCondition!;
        }
        set
        {
            lock (_SyncObject)
            {
                _PluginCondition = value;
                PluginConditionChangeHandler?.AsyncFireAndForget(this, EventArgs.Empty, CancellationToken.None);
            }
        }
    }

    #region IPluginMonitor
    /// <summary>
    /// This will be fired whenever the plugins status changes.
    /// </summary>
    public event EventHandler? PluginConditionChangeHandler;

    /// <summary>
    /// An asynchronous method that returns the current condition of the plugin.
    /// </summary>
    /// <returns>A task with the milestone containing the current status</returns>
    public async Task<PluginCondition> CurrentConditionAsync()
    {
        // The condition is read under the lock and wrapped in an already completed task.
        return await Task.FromResult(PluginCondition);
    }
    #endregion
    #endregion

    #region IPolicyAdapter
    public Guid AdapterId => _AdapterId;

    public AdapterCategory Category => AdapterCategory.Global;

    public IConfigurationProvider? ConfigurationProvider
    {
        get
        {
            // In order to allow other services to start and try to access us...
            return PluginCondition is PluginRunningCondition ? _groupPolicyConfigurationProvider : null;
        }
    }
    #endregion

    #region IDisposable
    public bool IsDisposed { get; private set; } = false;

    /// <summary>
    /// Repeat calls do nothing because of the IsDisposed guard. The provider is disposed only if it
    /// implements IDisposableObservable, and the reference is cleared either way.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed == true)
            return;

        if (disposing)
        {
            (_groupPolicyConfigurationProvider as IDisposableObservable)?.Dispose();
            _groupPolicyConfigurationProvider = null;

            if (_initializationTask!.Status == TaskStatus.Running)
                _InitializationCTS.Cancel();
        }

        IsDisposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    #endregion

    #region private
    private void StartConfigurationProviderInitialization()
    {
        // Before this assignment the backing field is null; setting it first gives the plugin a
        // defined condition from construction on.
        PluginCondition = new PluginInitializingCondition();

        _groupPolicyConfigurationProvider ??= new GroupPolicyConfigurationProvider(_RegistryWrapper, _GroupPolicyRegistryPath, _Log);
        // The provider's load starts here in the constructor, so it overlaps with the time before
        // OnStartPlugin is called.
        _initializationTask = _groupPolicyConfigurationProvider.InitializeAsync(_InitializationCTS.Token);
    }
    #endregion
}
