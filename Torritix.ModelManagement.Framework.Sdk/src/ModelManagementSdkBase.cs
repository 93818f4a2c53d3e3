/*
 * Hosts the SDK as a plugin that must wait for a model manager plugin before it can serve models.
 * A manager is looked up when this plugin starts, and again whenever the plugin manager reports a
 * batch of started plugins that includes one. Once a manager is found, this class subscribes to
 * its condition changes and queries its current condition. When that condition is running, the
 * inner ModelManagementSdk is created, the readiness semaphore is released and model requests are
 * forwarded to it; before that, GetModelAsync throws and waiters block. A condition check that
 * gets past its early exits raises this plugin's own change event.
 */
using Torritix.ModelManagement.Framework.Sdk;
namespace Torritix.ModelManagement.Framework.Sdk;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Middleware;
using Torritix.ModelManagement.Framework.Utilities;

public abstract class ModelManagementSdkBase : IModelManagementSdk, IFrameworkPluginConditionNotification
{
    #region Globals

    private readonly ILog _log;
    private readonly IPluginManager _pluginManager;
    private ModelManagementSdk? _sdk;

    /// <summary>
    /// Throws until a running condition has created the inner SDK.
    /// </summary>
    private IModelManagementSdk Sdk => _sdk ?? throw new InvalidOperationException($"{nameof(ModelManagementSdkPlugin)} not initialized");

    private IModelManager? _modelManager;

    /// <summary>
    /// Starts at zero with a maximum of one, so it acts as a gate. It stays closed until the first
    /// running condition releases it; after that, each waiter takes the count and gives it back.
    /// </summary>
    private readonly SemaphoreSlim _readinessSem = new(0, 1);
    private readonly object _initializeLock = new();
    private DebugEx? _debugEx;
    #endregion

    /// <summary>
    /// Starts as an error condition. It is replaced only by conditions read from a manager that
    /// implements IFrameworkPluginConditionNotification. IsReady and CurrentConditionAsync both
    /// report this value.
    /// </summary>
    public PluginCondition PluginCondition { get; private set; } = new PluginErrorCondition();

    #region Constructor

    /// <summary>
    /// Model management SDK base constructor.
    /// </summary>
    /// <param name="pluginManager">Plugin manager</param>
    /// <param name="log">Logger</param>
    protected ModelManagementSdkBase(IPluginManager pluginManager,
                              ILog log)
    {
        _pluginManager = pluginManager;
        // Subscribing here means a manager that starts after this plugin is still noticed.
        // OnStopPlugin removes this handler.
        _pluginManager.PluginsStarted += PluginManager_PluginsStarted;

        _log = log;

        _debugEx = new DebugEx(log);
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Subscribe to this event to receive plugin condition change notifications.
    /// </summary>
    public event EventHandler PluginConditionChangeHandler;

    #endregion

    #region Public Agent Plugin Methods
    /// <summary>
    /// Plugin start method.
    /// </summary>
    public void OnStartPlugin()
    {
        InitializeMMFManagerPlugin();
    }

    /// <summary>
    /// Plugin stop method.
    /// </summary>
    public void OnStopPlugin()
    {
        _pluginManager.PluginsStarted -= PluginManager_PluginsStarted;
        // Only the handlers are detached. The inner SDK and the readiness gate keep their state.
        if (_modelManager is IFrameworkPluginConditionNotification conditionNotification)
        {
            conditionNotification.PluginConditionChangeHandler -= OnPluginConditionChangeHandler;
        }
    }
    #endregion

    #region Public Model SDK Methods
    /// <summary>
    /// These forwarders are not async, so an uninitialized SDK throws from the call itself rather
    /// than from the returned task.
    /// </summary>
    public Task<T> GetModelAsync<T>(CancellationToken ct) where T : class, IModelInterface => Sdk.GetModelAsync<T>(ct);
    public Task<T> GetModelAsync<T>(VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct) where T : class, IModelInterface => Sdk.GetModelAsync<T>(versionResolutionBehavior, ct);

    public async Task WaitUntilReadyAsync(CancellationToken ct)
    {
        await _readinessSem.WaitAsync(ct);
        // Giving the count back keeps the gate open for the next waiter. A cancelled wait throws
        // and gives nothing back.
        _readinessSem.Release();
    }

    public async Task WaitUntilReadyAsync(TimeSpan timeout, CancellationToken ct)
    {
        // On timeout this returns normally without readiness having been reached; IsReady can tell
        // the two outcomes apart.
        if (await _readinessSem.WaitAsync(timeout, ct))
        {
            _readinessSem.Release();
        }
    }

    public bool IsReady()
    {
        return PluginCondition is PluginRunningCondition;
    }

    public Task<PluginCondition> CurrentConditionAsync()
    {
        return Task.FromResult(PluginCondition);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// A new set of plugins has been started.
    /// </summary>
    /// <param name="sender">       Source of the event.</param>
    /// <param name="e">            Argument for plugins started event handling methods.</param>
    private void PluginManager_PluginsStarted(object sender, PluginsStartedEventArgs e)
    {
        // Only the plugins in this start batch are examined here. The actual lookup in
        // InitializeMMFManagerPlugin goes through the plugin manager.
        var modelManagers = e.ChangedPlugins.OfType<IModelManager>().ToList();
        if (modelManagers.Count == 0)
        {
            if (_sdk == null)
            {
                _log.Debug("SDK is not yet initialized");
            }
            return;
        }


        // Once the SDK exists, later manager starts are ignored.
        if (_sdk != null)
        {
            return;
        }

        InitializeMMFManagerPlugin();
    }

    /// <summary>
    /// Initializes the MMF Manager Plugin. Executed at OnStartPlugin and the PluginsStarted event.
    /// </summary>
    private void InitializeMMFManagerPlugin()
    {
        // Serializes the lookup and subscription between OnStartPlugin and the PluginsStarted
        // handler. The condition check runs after the lock is released.
        lock (_initializeLock)
        {
            if (_sdk != null)
            {
                return;
            }
            _modelManager = _pluginManager.FindPluginByType<IModelManager>(default(PluginResolution));
            if (_modelManager == null)
            {
                // With no manager yet, the plugin stays uninitialized until a started batch brings
                // one.
                return;
            }
            if (_modelManager is IFrameworkPluginConditionNotification conditionNotification)
            {
                conditionNotification.PluginConditionChangeHandler += OnPluginConditionChangeHandler;
            }
        }
        _log.Trace($"InitializeMMFManagerPlugin - Initializing MMF Plugin.");
        // The returned task is not awaited. The check logs its own failures.
        CheckMMFPluginCurrentConditionAsync();
    }

    /// <summary>
    /// Handler for MMF Plugin Condition change events.
    /// </summary>
    /// <param name="sender">   The source of the event.</param>
    /// <param name="e">        Event information to send to registered event handlers.</param>
    private void OnPluginConditionChangeHandler(object sender, EventArgs e)
    {

        CheckMMFPluginCurrentConditionAsync();
    }

    private async Task CheckMMFPluginCurrentConditionAsync()
    {
        try
        {
            if (_sdk != null)
            {
                return;
            }
            if (_modelManager == null)
            {
                return;
            }
            // A manager without this interface never updates PluginCondition and never causes the
            // SDK to be created.
            if (_modelManager is IFrameworkPluginConditionNotification conditionNotification)
            {
                PluginCondition pluginCondition = await conditionNotification.CurrentConditionAsync().ConfigureAwait(continueOnCapturedContext: false);
                if (pluginCondition is PluginRunningCondition)
                {
                    if (_sdk == null)
                    {
                        _sdk = new ModelManagementSdk(_modelManager);
                    }
                    // Released only in the running case. The early return on an existing _sdk
                    // stops later running notifications from releasing it again.
                    _readinessSem.Release();
                }
                // Non-running conditions are stored too. Once the SDK exists, though, the early
                // return stops all further updates.
                PluginCondition = pluginCondition;
            }
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(CheckMMFPluginCurrentConditionAsync)} - Exception: {ex}");
        }
        
        // Runs after the try finishes or an exception is logged, so subscribers hear about failed
        // checks too. The early returns inside the try skip it.
        PluginConditionChangeHandler?.AsyncFireAndForget(this, EventArgs.Empty, CancellationToken.None, _log);
    }

    #endregion
}
