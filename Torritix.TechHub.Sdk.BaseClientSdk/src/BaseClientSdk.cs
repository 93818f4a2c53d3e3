using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.Configuration;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using StreamJsonRpc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using static Torritix.TechHub.Sdk.Common.Identifiers.GuidIdentifier<Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId>;

namespace Torritix.TechHub.Sdk.BaseClientSdk;

/// <summary>
/// Defines the blueprint for a client that connects to the local TechHub dtp.
/// Connects to the requesthandler dtp component and offers basic functionality
/// to connect and disconnect from the directory channel as well as make a request.
/// Also offers services to register and subscribe to a data stream.
/// </summary>
/// <typeparam name="TRequestHandler">The type of the DTP client request handler.</typeparam>
public abstract class BaseClientSdk<TRequestHandler>
    : IAgentPlugin, IFrameworkPlugin, IBaseClientSdk<TRequestHandler>, IDisposable where TRequestHandler : IAppRegistration, IStreamingSupport, IDataStreaming, IInitializationNotificationSupport, ISecureFileStoreClient
{
    #region Fields
    /// <summary>
    /// The agent.
    /// </summary>
    protected readonly IAgent _agent;

    #endregion Fields

    /// <summary>
    /// The registered application id
    /// </summary>
    protected ClientAppId ClientAppId;

    /// <summary>
    /// The request handler proxy
    /// </summary>
    protected TRequestHandler RequestHandler;

    private readonly AgentPluginInfo _agentPluginInfo;

    /// <summary>
    /// Guards ClientAppId and _clientAppName while the app id is set.
    /// </summary>
    private readonly AsyncSpinLock _clientAppAccess;

    /// <summary>
    /// Mirrors ClientAppId being set; EnsureReadinessAsync checks this flag.
    /// </summary>
    private bool _isClientAppIdSet;

    private string _clientAppName;

    /// <summary>
    /// Guards _subscriptions in the subscribe, cancel and lookup paths.
    /// </summary>
    private readonly AsyncSpinLock _subscriptionsAccess;

    /// <summary>
    /// Keyed by (datatype, item), so there is at most one subscription per pair; ItemId.All is the
    /// wildcard key.
    /// </summary>
    private readonly Dictionary<(DatatypeId DatatypeId, ItemId ItemId), Subscription> _subscriptions = new();

    /// <summary>
    /// Guards only InitializeAsync; SetAppIdAsync relies on _clientAppAccess instead.
    /// </summary>
    private readonly SemaphoreSlim _initializationSemaphore = new(1, 1);

    /// <summary>
    /// Written only by RequestHandlerConditionChangeHandler.
    /// </summary>
    private DtpStatus _lastDtpStatus;

    private bool _initialized;
    private bool _disposed;

    #region protected methods

    //       _                                         
    //  _ __| |_ ___     _ __  _ __ ___   _____      __
    // | '_ \ __/ _ \   | '_ \| '__/ _ \ / _ \ \ /\ / /
    // | |_) | ||  __/_  | |_) | | | (_) | (_) \ V  V / 
    // | .__/ \__\___( ) | .__/|_|  \___/ \___/ \_/\_/  
    // |_|             |/ |_|                           
    //                                                   
    #region request handler

    /// <summary>
    /// Gets the dtp log.
    /// </summary>
    /// <value>
    /// The dtp log.
    /// </value>
    protected IDtpLog Log;

    /// <summary>
    /// Gets the debug ex.
    /// </summary>
    /// <value>
    /// The debug ex.
    /// </value>
    protected DebugEx DebugEx { get; }

    /// <summary>
    /// The interval to wait for the connection to become available and the client to register.
    /// This will be used as a default if no specific timeout is specified.
    /// </summary>
    protected TimeSpan WaitInterval { get; set; } = TimeSpan.FromSeconds(30);

    #endregion request handler

    #endregion Fields

    //                                 
    // _ __  _ __ ___  _ __   ___ _ __ 
    //| '_ \| '__/ _ \| '_ \ / _ \ '__|
    //| |_) | | | (_) | |_) |  __/ |   
    //| .__/|_|  \___/| .__/ \___|_|   
    //|_|             |_|              
    //                                 
    #region properties

    /// <summary>
    /// Raised when the availability of DTP changes.
    /// </summary>
    public event EventHandler<DtpAvailabilityEventArgs> DtpAvailabilityChanged;

    #endregion properties

    #region protected types

    /// <summary>
    /// Callback for when the client registration changes.
    /// </summary>
    /// <param name="state">The new registration state.</param>
    /// <returns>The task.</returns>
    protected delegate Task ClientRegistrationChangeCallback(ClientRegistrationState state);

    /// <summary>
    /// The client registration state.
    /// </summary>
    protected enum ClientRegistrationState
    {
        /// <summary>
        /// Client is registered.
        /// </summary>
        Registered = 1,
        /// <summary>
        /// Client is unregistered.
        /// </summary>
        Unregistered
    }
    private delegate bool SubscriptionRelevancyPredicate(Subscription subscription);

    #endregion protected types

    #region construction and destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseClientSdk{TRequestHandler}"/> class.
    /// </summary>
    /// <param name="agent">The agent.</param>
    /// <param name="logId">The log identifier.</param>
    /// <exception cref="ArgumentException">Empty log Id</exception>
    /// <exception cref="DtpException">PluginAttribute is not applied to class
    /// or
    /// PluginAttribute applied must have parameter Version
    /// or
    /// PluginAttribute applied must have parameter Description</exception>
    public BaseClientSdk(IAgent agent, string logId)
    {
        // AgentInstance.Current is assigned before any validation, so it holds this agent even
        // when the constructor throws. The single-argument constructor reads it.
        _agent = AgentInstance.Current = agent;
        if (string.IsNullOrEmpty(logId))
        {
            throw new ArgumentException("Empty log Id");
        }

        // With inherit set to false, inherited attributes are ignored, so the attribute must be on
        // the concrete class, not on a base class.
        var pluginAttribute = GetType().GetCustomAttributes(false).FirstOrDefault(attr => attr is PluginAttribute) as PluginAttribute ??
            throw new DtpException("PluginAttribute is not applied to class");

        if (string.IsNullOrEmpty(pluginAttribute.Version) ||
                   !Version.TryParse(pluginAttribute.Version, out var version) ||
                   version.Major < 0 || version.Minor < 0 || version.Build < 0 || version.Revision < 0)
        {
            throw new DtpException("PluginAttribute applied must have parameter Version");
        }

        if (string.IsNullOrEmpty(pluginAttribute.Description))
        {
            throw new DtpException("PluginAttribute applied must have parameter Description");
        }

        Log = DtpLog.Create(logId);

        DebugEx = new DebugEx(Log);

        // The locks log through Log, so they are built after it.
        _subscriptionsAccess = new AsyncSpinLock(Log);
        _clientAppAccess = new AsyncSpinLock(Log);

        // The Guid constructor throws on an Id it cannot accept; that exception is not wrapped in
        // DtpException.
        _agentPluginInfo = new AgentPluginInfo
        {
            PluginName = pluginAttribute.Name,
            PluginGuid = new Guid(pluginAttribute.Id),
            PluginVersion = pluginAttribute.Version,
            PluginDescription = pluginAttribute.Description,
            PluginEnabled = true,
            PluginApiVersion = "1.0.0.0"
        };

        // Subscribed last, after Log and the locks exist, because the handler uses them.
        // RequestHandler is set only through this event.
        _agent.PluginManager.PluginsStarted += OnPluginsStarted;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseClientSdk{TRequestHandler}"/> class.
    /// </summary>
    /// <param name="logId">The log identifier.</param>
    public BaseClientSdk(string logId) : this(AgentInstance.Current, logId)
    {
    }

    #endregion construction and destruction

    #region public methods

    #region IBaseClientSdk

    /// <inheritdoc />
    public async Task InitializeAsync(ClientAppId appId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(appId, nameof(appId));
        // Infinite timeout, so only ct ends the waits; SpinWait.SpinUntil and
        // SemaphoreSlim.WaitAsync both accept it.
        await InitializeAsync(appId, Timeout.InfiniteTimeSpan, ct).ConfigureAwait(false);
    }

    /// <inheritdoc />
    [Obsolete("This method might be removed in the next release. Please use InitializeAsync.")]
    public Task SetAppIdAsync(ClientAppId appId)
    {
        ArgumentNullException.ThrowIfNull(appId, nameof(appId));

        // A default token can never be cancelled; the wait is bounded only by WaitInterval.
        return InternalSetAppIdAsync(appId, WaitInterval, new CancellationToken());
    }

    /// <inheritdoc />
    [Obsolete("This method might be removed in the next release. Please use InitializeAsync.")]
    public Task SetAppIdAsync(ClientAppId appId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(appId, nameof(appId));
        return InternalSetAppIdAsync(appId, WaitInterval, ct);
    }

    /// <inheritdoc />
    public virtual async Task InitializeAsync(ClientAppId appId, TimeSpan timeout, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(appId, nameof(appId));

        // Unlocked fast path. The check is repeated under the semaphore so that concurrent callers
        // initialize only once.
        if (_initialized)
        {
            return;
        }

        try
        {
            // The same timeout applies to each phase in turn: the lock, the connection wait,
            // setting the app id and registration. With 30 seconds, the call can take several
            // times 30 seconds in total. WaitAsync returns false on timeout, which becomes a
            // TimeoutException.
            if (!await _initializationSemaphore.WaitAsync(timeout, ct).ConfigureAwait(false))
            {
                throw new TimeoutException($"{nameof(InitializeAsync)} failed to aquire a lock within the specified time ({timeout})");
            }

            try
            {
                if (_initialized)
                {
                    return;
                }

                Log.Info(string.Format(LogMessages.InitializationStartedFormat, nameof(BaseClientSdk<TRequestHandler>)));

                // Wait for connection.
                await AsyncSpinWait.SpinWaitAsync(async () =>
                {
                    try
                    {
                        // Any failure while polling counts as not ready, so only timeout or
                        // cancellation ends the wait. InvalidOperationException is expected while
                        // there is no connection and is not logged. RequestHandler stays null
                        // until OnPluginsStarted sees a matching plugin.
                        return RequestHandler is not null && await RequestHandler.GetCurrentInitializationStateAsync().ConfigureAwait(false) == InitializationState.Initialized;
                    }
                    catch (InvalidOperationException)
                    {
                        return false;
                    }
                    catch (Exception ex)
                    {
                        Log.Trace($"Unexpected failure while waiting for DTP: {ex}");
                        return false;
                    }
                }, timeout, ct)
                .ConfigureAwait(false);

                // Set app id.
                await InternalSetAppIdAsync(appId, timeout, ct).ConfigureAwait(false);

                // Register with dtp if it is available.
                try
                {
                    // An existing registration counts as success. A false result is only logged
                    // inside InternalRegisterAsync and does not stop initialization either.
                    await InternalRegisterAsync(timeout, ct).ConfigureAwait(false);
                }
                catch (ClientAlreadyRegisteredException)
                {
                }

                // Set before the callback so that a callback calling InitializeAsync returns at
                // the fast path. Otherwise it would wait on the semaphore this call still holds,
                // and SemaphoreSlim is not reentrant.
                _initialized = true;

                Log.Info(string.Format(LogMessages.InitializationCompleteFormat, nameof(BaseClientSdk<TRequestHandler>)));

                // Trigger ClientRegistrationCallback to async provide a callback when registration change.
                if (ClientRegistrationChange != null)
                {
                    // Runs while the initialization semaphore is held.
                    await ClientRegistrationChange.SafeInvoke<Task>(ClientRegistrationState.Registered).ConfigureAwait(false);
                }
            }
            finally
            {
                _initializationSemaphore.Release();
            }
        }
        catch (Exception ex)
        {
            // Every failure, including timeout and cancellation, is logged once here and rethrown
            // unchanged.
            Log.Error(ex, string.Format(LogMessages.InitializationFailedFormat, nameof(BaseClientSdk<TRequestHandler>)));
            throw;
        }
    }

    /// <summary>
    /// Internals the set application identifier asynchronous.
    /// </summary>
    /// <param name="appId">The application id.</param>
    /// <param name="timeout">The timeout.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>The task.</returns>
    private async Task InternalSetAppIdAsync(ClientAppId appId, TimeSpan timeout, CancellationToken ct)
    {
        // GetAppNameAsync below needs RequestHandler, so wait for it first.
        await WaitForDependenciesAsync(timeout, ct).ConfigureAwait(false);

        // Serialises setters so two callers cannot both see ClientAppId as null.
        using var _ = await _clientAppAccess.SpinAsync(timeout, ct).ConfigureAwait(false);

        // The id can be set only once. Setting the same id again returns quietly; a different id
        // throws.
        if (ClientAppId != null)
        {
            if (ClientAppId == appId)
            {
                return;
            }

            throw new DtpException("The application identifier can only be set once.");
        }

        try
        {
            // The id and the flag are set only after the name lookup succeeds, so a failed lookup
            // leaves them unset and a later call can try again.
            var appName = await RequestHandler.GetAppNameAsync(appId, ct).ConfigureAwait(false);

            _clientAppName = appName;

            ClientAppId = appId;
            _isClientAppIdSet = true;
        }
        catch (ArgumentException)
        {
            // Only an ArgumentException from the name lookup becomes UnsupportedAppException;
            // other exceptions propagate unchanged.
            string message = (_agent.AgentConfig != null ? _agent.AgentConfig.ProductName : "(unnamed)") + " is not supported as an SDK consumer.";
            Log.Error(message);
            throw new UnsupportedAppException(message);
        }
    }

    /// <summary>
    /// Handler for plugin manager's PluginsStarted.
    /// </summary>
    /// <param name="sender">Event source.</param>
    /// <param name="e">Event data.</param>
    private void OnPluginsStarted(object sender, PluginsStartedEventArgs e)
    {
        // Only the first plugin in the batch that implements TRequestHandler is used. Batches
        // without one are ignored, and a later batch with one replaces RequestHandler.
        var connectedPlugin = e.ChangedPlugins.OfType<TRequestHandler>().FirstOrDefault();
        if (connectedPlugin == null)
        {
            return;
        }

        RequestHandler = connectedPlugin;
        Log.Info("Successfully connected to DTP (Request Handler).");

        // Without condition notifications neither event is wired, so DtpAvailabilityChanged is
        // never raised and GetDtpStatusAsync reports Unknown. RequestHandler is still set above.
        if (connectedPlugin is not IFrameworkPluginConditionNotification conditionNotificationHandler)
        {
            Log.Warning("Client SDK cannot receive plugin condition notification");
            return;
        }

        // request handler or client condition change
        conditionNotificationHandler.PluginConditionChangeHandler += RequestHandlerConditionChangeHandler;
        // Both notifications go to the same handler; Dispose unsubscribes both.
        RequestHandler.InitializationStateNotification += RequestHandlerConditionChangeHandler;

        // Initial access
        RequestHandlerConditionChangeHandler(RequestHandler, EventArgs.Empty);
    }

    /// <summary>
    /// Get an instance of the entity of type <typeparamref name="T"/> and obtain both the type identifier as well as a parser for that particular entity type.
    /// </summary>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>The type identifier and the parser.</returns>
    protected (DatatypeId, MessageParser<T>) GetIdAndParser<T>() where T : class, IMessage<T>, IMetadataProvider<IDatatypeMetadata>, new()
    {
        // A throwaway instance supplies the metadata; the parser factory creates a fresh T for
        // each parse.
        return (new T().Metadata.DatatypeId, new MessageParser<T>(() => new T()));
    }

    /// <summary>
    /// Obtain the type identifier and a parser for the provided datatype type.
    /// </summary>
    /// <param name="datatypeType">The datatype type.</param>
    /// <returns>The type identifier and the parser.</returns>
    /// <exception cref="DtpException"></exception>
    protected (DatatypeId, MessageParser) GetIdAndParser(Type datatypeType)
    {
        try
        {
            // Needs a public parameterless constructor. If the type lacks either interface, the as
            // cast yields null and the dereference throws. Every failure here becomes a
            // DtpException with the original as inner exception.
            var instance = Activator.CreateInstance(datatypeType);

            var datatypeId = (instance as IMetadataProvider<IDatatypeMetadata>).Metadata.DatatypeId;
            var parser = (instance as IMessage).Descriptor.Parser;
            return (datatypeId, parser);
        }
        catch (Exception ex)
        {
            var message = $"Cannot retrieve id and parser for {datatypeType}.";
            Log.Error(message).Debug(ex.Message);
            throw new DtpException(message, ex);
        }
    }

    /// <summary>
    /// Create a subscription based on the provided observer and unsubscribe callback.
    /// </summary>
    /// <param name="observer">The observer.</param>
    /// <param name="cancelSubscription">The unsubscribe callback.</param>
    /// <returns>The subscription.</returns>
    protected Subscription CreateSubscription(IObserver<DatatypeStreamingArg> observer, CancelSubscription cancelSubscription)
    {
        return new Subscription(observer, cancelSubscription);
    }

    /// <summary>
    /// Create a subscription based on the provided unsubscribe callback.
    /// </summary>
    /// <param name="cancelSubscription">The unsubscribe callback.</param>
    /// <returns>The subscription.</returns>
    protected Subscription CreateSubscription(CancelSubscription cancelSubscription)
    {
        return new Subscription(cancelSubscription);
    }

    /// <summary>
    /// Request handler availability change handler.
    /// to manage state of subscription based on connection status.
    /// </summary>
    /// <param name="sender">Connection</param>
    /// <param name="e">Event data</param>
    protected virtual async void RequestHandlerConditionChangeHandler(object sender, EventArgs e)
    {
        try
        {
            var dtpStatus = await GetDtpStatusAsync().ConfigureAwait(false);

            _lastDtpStatus = dtpStatus;

            DtpAvailabilityEventArgs dtpAvailability = new(_lastDtpStatus);

            Log.Debug($"Received availability changed event with status: {_lastDtpStatus} from server side");

            if (DtpAvailabilityChanged != null)
            {
                await DtpAvailabilityChanged.SafeInvokeAsync(this, dtpAvailability, Log).ConfigureAwait(false);
            }

            // Connection state becomes Broken
            if (dtpAvailability.Status == DtpStatus.Unavailable)
            {
                // Entries are dropped without running their cancel callbacks, so a later cancel on
                // such a subscription throws DtpException. The same key can be subscribed again
                // once the service returns. This clear does not take the subscriptions lock.
                _subscriptions.Clear();
            }
        }
        catch (Exception ex)
        {
            Log.Debug(ex);
        }
    }

    /// <summary>
    /// Get status of DTP request handler connection.
    /// determine status by DTP client connection status and plugin running state.
    /// </summary>
    /// <returns>DtpStatus</returns>
    public async Task<DtpStatus> GetDtpStatusAsync()
    {
        var requestHandler = RequestHandler as IFrameworkPluginConditionNotification;

        if (requestHandler is null)
        {
            return DtpStatus.Unknown;
        }

        try
        {
            var initializationState = await RequestHandler.GetCurrentInitializationStateAsync().ConfigureAwait(false);

            PluginCondition pluginCondition = await requestHandler.CurrentConditionAsync().ConfigureAwait(false);

            // Error condition gives Unavailable. Running and initialized gives Available. Running
            // but not initialized gives UnableToRegister. Any other condition gives Unknown. The
            // initialization state is queried first, so a failure there decides the result even
            // for an error condition.
            return pluginCondition switch
            {
                PluginErrorCondition => DtpStatus.Unavailable,
                PluginRunningCondition => initializationState == InitializationState.Initialized ? DtpStatus.Available : DtpStatus.UnableToRegister,
                _ => DtpStatus.Unknown
            };
        }
        // If there is no connection. it will return unavailable.
        catch (InvalidOperationException ex)
        {
            // Raised when there is no connection, so it maps to Unavailable; any other exception
            // maps to Unknown.
            Log.Info($"{nameof(RequestHandler)} is currently unavailable: {ex}");
            return DtpStatus.Unavailable;
        }
        catch (Exception ex)
        {
            Log.Info($"An exception occurred: {ex}");
            return DtpStatus.Unknown;
        }
    }

    #endregion IBaseClientSdk

    #region startable, stoppable

    /// <summary>
    /// Returns agent plugin information
    /// </summary>
    /// <returns>AgentPluginInfo</returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return _agentPluginInfo;
    }

    /// <summary>
    /// Method called when this plugin is starting.
    /// </summary>
    public virtual void OnStartPlugin()
    {
        Log?.Trace("Started BaseClientSdk");
    }

    /// <summary>
    /// Method called when this plugin is stopping.
    /// </summary>
    public virtual void OnStopPlugin()
    {
        // The Disposable writes the "Stopped" trace when this scope ends, which is after Dispose
        // below has returned.
        using var disposable = new Disposable(() => { Log?.Trace("Stopped BaseClientSdk"); }, Log);

        Log?.Trace("Stopping BaseClientSdk...");
        Dispose();
    }

    #endregion startable, stoppable

    #endregion public Methods

    #region request handler

    /// <summary>
    /// Waits for the dependent request handler
    /// Timeout after a period of WaitInterval = 30 seconds.
    /// </summary>
    /// <param name="cancellationToken">Caller can use cancellation token to stop waiting.</param>
    /// <exception cref="UnavailablePluginDependencyException">Timing out while waiting to establish connection with DTP (Client Request Handler).</exception>
    private Task WaitForDependenciesAsync(CancellationToken cancellationToken)
    {
        return WaitForDependenciesAsync(WaitInterval, cancellationToken);
    }

    /// <summary>
    /// Waits for the dependent request handler for a period of time designated by <paramref name="timeout">timeout</paramref>.
    /// </summary>
    /// <param name="timeout">The time to wait before the attempt is abandoned.</param>
    /// <param name="cancellationToken">Caller can use cancellation token to stop waiting.</param>
    /// <exception cref="UnavailablePluginDependencyException">Timing out while waiting to establish connection with DTP (Client Request Handler).</exception>
    private async Task WaitForDependenciesAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        // Once a handler is set, this returns at once without checking its initialization state
        // again.
        if (RequestHandler != null)
        {
            return;
        }

        Log.Trace("Waiting to obtain connection to client request handler");
        // SpinWait.SpinUntil blocks the calling thread, not just the task, for up to the timeout.
        // Cancellation surfaces as OperationCanceledException thrown from the predicate. It
        // returns false on timeout.
        bool timedOut = !SpinWait.SpinUntil(
            () =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                return RequestHandler != null;
            }, timeout);

        // This condition is kept separate from the one above to provide for scenarios wherein the connection has become available
        // moments after the first condition has been tested. This essentially leaves the above condition unchanged from the previous
        // implementation as it relates to the signaling of waiting for dependencies.
        if (!timedOut)
        {
            // A handler that is present but not yet initialized is reported with the same timeout
            // exception.
            timedOut = await RequestHandler.GetCurrentInitializationStateAsync().ConfigureAwait(false) != InitializationState.Initialized;
        }

        if (timedOut)
        {
            throw new UnavailablePluginDependencyException("Timing out while waiting to establish connection with DTP (Client Request Handler).");
        }
    }

    /// <summary>
    /// Ensure that we are ready to complete a dtp operation.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token to be used.</param>
    /// <returns>The task.</returns>
    /// <exception cref="DtpException">The application identifier must be specified.</exception>
    protected async Task EnsureReadinessAsync(CancellationToken cancellationToken) => await EnsureReadinessAsync(WaitInterval, cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Ensure that we are ready to complete a dtp operation.
    /// </summary>
    /// <param name="timeout">The timeout for the operation.</param>
    /// <param name="cancellationToken">A cancellation token to be used.</param>
    /// <returns>True if ready.</returns>
    /// <exception cref="DtpException">The application identifier must be specified.</exception>
    protected virtual async Task EnsureReadinessAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        // Checked before waiting, so a missing app id fails at once instead of after the timeout.
        if (!_isClientAppIdSet)
        {
            throw new DtpException("The application identifier must be specified.");
        }

        await WaitForDependenciesAsync(timeout, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Registers the <see cref="ClientAppId"/> with DTP.
    /// </summary>
    /// <param name="timeout">The time to wait for the agent to become available</param>
    /// <param name="cancellationToken">To interrupt request or waiting for the dependent Agent component for.</param>
    /// <returns>Success state</returns>
    /// <exception cref="Torritix.TechHub.Sdk.Exceptions.Configuration.ClientAlreadyRegisteredException">A client callback is already registered.</exception>
    private async Task<bool> InternalRegisterAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        // Registration needs the app id, which is why InitializeAsync sets it before registering.
        await EnsureReadinessAsync(timeout, cancellationToken).ConfigureAwait(false);

        try
        {
            // A false result is logged and returned, not thrown.
            if (await RequestHandler.RegisterAsync(ClientAppId, cancellationToken).ConfigureAwait(false))
            {
                return true;
            }

            Log.Warning($"RegisterAsync failed registering {_clientAppName} with DTP");
            return false;
        }
        catch (ClientAlreadyRegisteredException)
        {
            // Do not mask ClientAlreadyRegisteredException
            throw;
        }
        catch (Exception ex)
        {
            Log.Debug(ex, nameof(RegisterAsync));
            throw;
        }
    }

    /// <summary>
    /// Registers the <see cref="ClientAppId"/> with DTP.
    /// </summary>
    /// <param name="cancellationToken">To interrupt request or waiting for the dependent request handler for.</param>
    /// <returns>Success state</returns>
    /// <exception cref="Torritix.TechHub.Sdk.Exceptions.Configuration.ClientAlreadyRegisteredException">A client callback is already registered.</exception>
    [Obsolete("This method might be removed in the next release. Please use InitializeAsync.")]
    public Task<bool> RegisterAsync(CancellationToken cancellationToken)
    {
        return InternalRegisterAsync(WaitInterval, cancellationToken);
    }

    /// <summary>
    /// Unregisters the <see cref="ClientAppId"/> with DTP.
    /// </summary>
    /// <param name="cancellationToken">To interrupt request or waiting for the dependent request handler for.</param>
    /// <returns>Success state</returns>
    /// <exception cref="Torritix.TechHub.Sdk.Exceptions.Configuration.ClientNotRegisteredException">A client callback is not registered.</exception>
    public async Task<bool> UnregisterAsync(CancellationToken cancellationToken)
    {
        await EnsureReadinessAsync(cancellationToken).ConfigureAwait(false);

        try
        {
            // Subscriptions are cancelled before the client is unregistered. No subscriptions lock
            // is held here, because each cancel callback takes it itself.
            await _subscriptions.ForEachAsync(async subscription =>
            {
                await subscription.Value.CancelAsync().ConfigureAwait(false);
            }, cancellationToken).ConfigureAwait(false);

            // Drops any entry that a cancel left behind.
            _subscriptions.Clear();

            if (await RequestHandler.UnregisterAsync(ClientAppId, cancellationToken).ConfigureAwait(false))
            {
                // Trigger ClientRegistrationCallback to provide a callback when registration change.
                if (ClientRegistrationChange != null)
                {
                    await ClientRegistrationChange.SafeInvoke<Task>(ClientRegistrationState.Unregistered).ConfigureAwait(false);
                }

                return true;
            }

            Log.Warning($"UnregisterAsync failed un-registering {_clientAppName} with DTP");

            return false;
        }
        catch (ClientNotRegisteredException ex)
        {
            // Only ClientNotRegisteredException is rethrown; any other failure is logged and
            // reported as false.
            Log.Info("Client is not yet registered").Debug(ex);
            throw;
        }
        catch (Exception ex)
        {
            Log.Debug(ex, nameof(UnregisterAsync));
            return false;
        }
    }

    /// <summary>
    /// Callback for when the client registration changes.
    /// </summary>
    protected event ClientRegistrationChangeCallback ClientRegistrationChange;

    #endregion request handler

    #region IDisposable Support

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">Indicates if this is being invoked by the destructor or by the Dispose() method.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Repeated calls do nothing.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // After this, an InitializeAsync call that has not already completed throws
            // ObjectDisposedException from WaitAsync.
            _initializationSemaphore.Dispose();

            // Cleared without running the cancel callbacks.
            _subscriptions.Clear();

            if (RequestHandler is not null)
            {

                RequestHandler.InitializationStateNotification -= RequestHandlerConditionChangeHandler;

                if (RequestHandler is IFrameworkPluginConditionNotification conditionNotificationHandler)
                {
                    conditionNotificationHandler.PluginConditionChangeHandler -= RequestHandlerConditionChangeHandler;
                }
            }
        }

        _disposed = true;
    }
    #endregion IDisposable Support

    /// <summary>
    /// Subscribe to the stream of items of the datatype <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">DataType message type</typeparam>
    /// <typeparam name="TStamped">DataType received type</typeparam>
    /// <typeparam name="TDatatype">DataType type to receive</typeparam>
    /// <param name="consumerCallback">The callback receiving the items.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <param name="stampedItemCreation">Creates the stamped item from a received item.</param>
    /// <returns>The subscription.</returns>
    /// <exception cref="DtpException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    protected async Task<Subscription> SubscribeAsync<T, TStamped, TDatatype>(ItemId itemId, SubscriptionCallback<T, TStamped> consumerCallback, CreateStampedDelegate<TStamped, TDatatype, T> stampedItemCreation, CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<IDatatypeMetadata>, new()
        where TStamped : StampedDatatypeItem<T>
        where TDatatype : IDatatypeItem
    {
        ArgumentNullException.ThrowIfNull(itemId, nameof(itemId));
        ArgumentNullException.ThrowIfNull(consumerCallback, nameof(consumerCallback));

        await EnsureReadinessAsync(ct).ConfigureAwait(false);

        var (datatypeId, _) = GetIdAndParser<T>();

        Log.Trace($"Client {ClientAppId} requested subscribing to datatype {datatypeId} ({GetItemIdText(itemId)})");

        // The observer is created first because the subscribe call needs it; its Subscription is
        // filled in afterwards.
        var observer = CreateObserver(datatypeId, itemId, consumerCallback, stampedItemCreation);
        observer.Subscription = await SubscribeToDatatypeAsync(datatypeId, itemId, observer, ct).ConfigureAwait(false);

        return observer.Subscription;
    }

    /// <summary>
    /// Subscribe to the stream of items of the given datatype type.
    /// </summary>
    /// <typeparam name="TStamped">DataType received type</typeparam>
    /// <typeparam name="TDatatype">DataType type to receive</typeparam>
    /// <param name="consumerCallback">The callback receiving the items.</param>
    /// <param name="datatypeType">The datatype type.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <param name="stampedItemCreation">Creates the stamped item from a received item.</param>
    /// <returns>The subscription.</returns>
    /// <exception cref="DtpException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    protected async Task<Subscription> SubscribeAsync<TStamped, TDatatype>(Type datatypeType, ItemId itemId, SubscriptionCallback<TStamped> consumerCallback, CreateStampedDelegate<TStamped, TDatatype> stampedItemCreation, CancellationToken ct)
        where TStamped : StampedDatatypeItem
        where TDatatype : IDatatypeItem
    {
        ArgumentNullException.ThrowIfNull(itemId, nameof(itemId));
        ArgumentNullException.ThrowIfNull(consumerCallback, nameof(consumerCallback));

        await EnsureReadinessAsync(ct).ConfigureAwait(false);

        var (datatypeId, _) = GetIdAndParser(datatypeType);

        Log.Trace($"Client {ClientAppId} requested subscribing to datatype {datatypeId} ({GetItemIdText(itemId)})");

        var observer = CreateObserver(datatypeId, itemId, consumerCallback, stampedItemCreation);
        observer.Subscription = await SubscribeToDatatypeAsync(datatypeId, itemId, observer, ct).ConfigureAwait(false);

        return observer.Subscription;
    }

    /// <summary>
    /// Creates a stamped item from a received datatype item.
    /// </summary>
    protected delegate TStamped CreateStampedDelegate<TStamped, TDatatype>(TDatatype item)
        where TStamped : StampedDatatypeItem
        where TDatatype : IDatatypeItem;

    /// <summary>
    /// Creates a stamped item from a received datatype item.
    /// </summary>
    protected delegate TStamped CreateStampedDelegate<TStamped, TDatatype, T>(TDatatype item)
        where TStamped : StampedDatatypeItem<T>
        where TDatatype : IDatatypeItem
        where T : class, IMessage<T>, IMetadataProvider<IDatatypeMetadata>, new();

    /// <summary>
    /// OnCompleted and OnError do nothing; only OnNext forwards data.
    /// </summary>
    private sealed class SubscriptionObserver<TStamped, TDatatype>(ClientAppId clientAppId, SubscriptionCallback<TStamped> subscriptionCallback, CreateStampedDelegate<TStamped, TDatatype> createStampedDelegate, IDtpLog log) : IObserver<DatatypeStreamingArg>
        where TStamped : StampedDatatypeItem
        where TDatatype : IDatatypeItem
    {
        public Subscription Subscription { get; set; }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(DatatypeStreamingArg value)
        {
            // Subscription is assigned only after the subscribe call returns, so items that arrive
            // during that call are dropped here.
            if (Subscription is null)
            {
                return;
            }

            try
            {
                // A throwing consumer callback is logged and swallowed, so the exception never
                // reaches the stream that called OnNext.
                subscriptionCallback.Invoke(Subscription, GetStampedItems(value.Data));
            }
            catch (Exception ex)
            {
                log.Warning(ex, $"Client: {clientAppId} threw an exception while calling {nameof(OnNext)}");
            }
        }

        private IEnumerable<TStamped> GetStampedItems(IEnumerable<IDatatypeItem> data)
        {
            try
            {
                // Select is deferred. The cast to TDatatype and createStampedDelegate run only
                // while the callback enumerates the result, and they run again on every
                // enumeration. A failing cast or delegate therefore throws inside the callback and
                // is handled by the catch in OnNext.
                return data.Select(item => createStampedDelegate((TDatatype)item));
            }
            catch (Exception ex)
            {
                log.Warning(ex, $"Client: {clientAppId} threw an exception while calling {nameof(OnNext)}");
                throw;
            }
        }
    }

    private sealed class SubscriptionObserver<TStamped, TDatatype, T>(ClientAppId clientAppId, SubscriptionCallback<T, TStamped> callback, CreateStampedDelegate<TStamped, TDatatype, T> createStampedDelegate, IDtpLog log) : IObserver<DatatypeStreamingArg>
        where TStamped : StampedDatatypeItem<T>
        where TDatatype : IDatatypeItem
        where T : class, IMessage<T>, IMetadataProvider<IDatatypeMetadata>, new()
    {
        public Subscription Subscription { get; set; }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(DatatypeStreamingArg value)
        {
            if (Subscription is null)
            {
                return;
            }

            try
            {
                callback(Subscription, GetStampedItems(value.Data));
            }
            catch (Exception ex)
            {
                log.Warning(ex, $"Client: {clientAppId} threw an exception while calling {nameof(OnNext)}");
            }
        }

        private IEnumerable<TStamped> GetStampedItems(IEnumerable<IDatatypeItem> data)
        {
            try
            {
                return data.Select(item => createStampedDelegate((TDatatype)item));
            }
            catch (Exception ex)
            {
                log.Warning(ex, $"Client: {clientAppId} threw an exception while calling {nameof(OnNext)}");
                throw;
            }
        }
    }

    private SubscriptionObserver<TStamped, TDatatype, T> CreateObserver<TStamped, TDatatype, T>(
        DatatypeId datatypeId,
        ItemId itemId,
        SubscriptionCallback<T, TStamped> consumerCallback,
        CreateStampedDelegate<TStamped, TDatatype, T> createStampedDelegate)
        where TStamped : StampedDatatypeItem<T>
        where TDatatype : IDatatypeItem
        where T : class, IMessage<T>, IMetadataProvider<IDatatypeMetadata>, new()
    {
        return new SubscriptionObserver<TStamped, TDatatype, T>(ClientAppId, consumerCallback, createStampedDelegate, Log);
    }

    private SubscriptionObserver<TStamped, TDatatype> CreateObserver<TStamped, TDatatype>(
        DatatypeId datatypeId,
        ItemId itemId,
        SubscriptionCallback<TStamped> consumerCallback,
        CreateStampedDelegate<TStamped, TDatatype> createStampedDelegate)
        where TStamped : StampedDatatypeItem
        where TDatatype : IDatatypeItem
    {
        return new SubscriptionObserver<TStamped, TDatatype>(ClientAppId, consumerCallback, createStampedDelegate, Log);
    }

    #region protected methods

    /// <summary>
    /// Create item id text
    /// </summary>
    /// <param name="itemId">The item identifier.</param>
    /// <returns>The text describing the item.</returns>
    protected static string GetItemIdText(ItemId itemId)
    {
        // A non-specific ItemId stands for all items of the datatype.
        if (!itemId.IsSpecific)
        {
            return "all items";
        }

        return $"item \"{itemId}\"";
    }

    /// <summary>
    /// Create item id text
    /// </summary>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="from">The start of the range.</param>
    /// <param name="to">The end of the range.</param>
    /// <returns>The text describing the item and the range.</returns>
    protected static string GetItemIdText(ItemId itemId, DateTimeOffset from, DateTimeOffset to)
    {
        return $"{GetItemIdText(itemId)} from {from} to {to}";
    }

    /// <summary>
    /// Generate cancel method by specified DatatypeId and ItemId 
    /// </summary>
    /// <param name="datatypeId">The datatype id.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="subscription">The inner subscription to dispose.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>The cancel method.</returns>
    private CancelSubscription GenerateCancelMethod(DatatypeId datatypeId, ItemId itemId, IDisposable subscription, CancellationToken ct)
    {
        // The lock wait here uses the token given to the original subscribe call, not one supplied
        // at cancel time. The inner subscription is disposed before the entry is removed, so if
        // Dispose throws, the entry stays and cancel can be tried again. A second cancel throws
        // DtpException because the key is gone.
        return new CancelSubscription(async () =>
        {
            using var _ = await LockSubscriptionAccessAsync(ct).ConfigureAwait(false);

            if (!_subscriptions.ContainsKey((datatypeId, itemId)))
            {
                throw new DtpException("No known subscription for datatype and itemId.");
            }

            // Dispose inner instance
            subscription.Dispose();

            if (!_subscriptions.Remove((datatypeId, itemId)))
            {
                throw new DtpException("An error occurred removing the subscription.");
            }

            return true;
        });
    }

    /// <summary>
    /// Subscribe to receive information about the datatype from DTP.
    /// </summary>
    /// <param name="datatypeId">The datatype id.</param>
    /// <param name="itemId">Optional item identifier.</param>
    /// <param name="observer">The observer.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>An instance of the subscription.</returns>
    /// <exception cref="Torritix.TechHub.Sdk.Exceptions.Configuration.DuplicateSubscriptionException"></exception>
    /// <exception cref="Torritix.TechHub.Sdk.Exceptions.DtpException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ClientNotRegisteredException"></exception>
    private async Task<Subscription> SubscribeToDatatypeAsync(DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken ct)
    {
        await EnsureReadinessAsync(ct).ConfigureAwait(false);

        // The lock is held across the remote subscribe call and the dictionary insert, so a
        // concurrent subscribe to the same key cannot pass the duplicate check in between. It also
        // holds up every cancel and every local-event lookup until the call returns.
        using var _ = await LockSubscriptionAccessAsync(ct).ConfigureAwait(false);

        // Use new IServiceHub Interface if we are running on new agent.
        try
        {
            // StreamJsonRpc throws RemoteMethodNotFoundException when the remote side does not
            // implement the method; the event-based path is used in that case. Other failures
            // propagate.
            return await AddDatatypeSubscriptionToHubAsync(datatypeId, itemId, observer, ct).ConfigureAwait(false);
        }
        catch (RemoteMethodNotFoundException)
        {
            return await AddLocalSubscriptionAsync(datatypeId, itemId, observer, ct).ConfigureAwait(false);
        }
    }

    private async Task<Subscription> AddDatatypeSubscriptionToHubAsync(DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken ct)
    {
        // Runs under the subscriptions lock taken by SubscribeToDatatypeAsync.
        var cancelMethod = await RequestHandler.SubscribeToDatatypeAsync(ClientAppId, datatypeId, itemId, observer, ct).ConfigureAwait(false);

        var subscription = new Subscription(observer, GenerateCancelMethod(datatypeId, itemId, cancelMethod, ct));
        // At most one subscription per (datatype, item) pair; a second one throws
        // DuplicateSubscriptionException. A wildcard and a specific subscription for the same
        // datatype are different keys and can coexist.
        if (!_subscriptions.TryAdd((datatypeId, itemId), subscription))
        {
            throw new DuplicateSubscriptionException($"Subscription already exists for {datatypeId} ({GetItemIdText(itemId)})");
        }

        return subscription;
    }

    private async Task<Subscription> AddLocalSubscriptionAsync(DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken ct)
    {
        // Captured by localHandler and assigned below, before the handler is attached, so the
        // identity check in the handler never compares against null.
        Subscription subscription = null;

        EventHandler<DatatypeStreamingArg> localHandler = async (_, dsa) =>
        {
            // The service raises one event for every subscription, so each handler filters its own
            // items. The datatype must match, and the entry found for the event's key must be this
            // very subscription. The lookup prefers the wildcard: with subscriptions on (D, All)
            // and (D, X), an item for (D, X) reaches only the All subscriber, because the X
            // handler finds a different instance and drops it. Each event also takes the
            // subscriptions lock, waiting up to 30 seconds.
            if (dsa.DatatypeId == datatypeId && (await TryGetSubscriptionAsync(dsa.DatatypeId, dsa.ItemId, ct).ConfigureAwait(false) is { } localSubscription) && subscription == localSubscription)
            {
                subscription.Observer.OnNext(dsa);
            }
        };

        var dataStreaming = (IDataStreaming)RequestHandler;
        // Order matters here. The handler is detached before the entry is removed and before the
        // remote unsubscribe, so no item is forwarded once cancel starts. The entry is already
        // gone when UnsubscribeFromDatatypeAsync runs, so if that call throws, a retry throws
        // DtpException instead of reaching the service again. As in the hub path, the lock wait
        // uses the subscribe-time token.
        CancelSubscription localCancelMethod = new(async () =>
        {
            using var _ = await LockSubscriptionAccessAsync(ct).ConfigureAwait(false);

            if (!_subscriptions.ContainsKey((datatypeId, itemId)))
            {
                throw new DtpException("No known subscription for datatype and itemId.");
            }

            dataStreaming.DatatypeStreamingEvent -= localHandler;

            if (!_subscriptions.Remove((datatypeId, itemId)))
            {
                throw new DtpException("An error occurred removing the subscription.");
            }

            await dataStreaming.UnsubscribeFromDatatypeAsync(ClientAppId, datatypeId, itemId, ct).ConfigureAwait(false);

            return true;
        });

        subscription = new Subscription(observer, localCancelMethod);
        // The entry is added before any remote call, so a duplicate key is rejected without
        // contacting the service.
        if (!_subscriptions.TryAdd((datatypeId, itemId), subscription))
        {
            throw new DuplicateSubscriptionException($"Subscription already exists for {datatypeId} ({GetItemIdText(itemId)})");
        }

        try
        {
            // The handler is attached only after the remote subscribe succeeds. On failure the
            // entry is removed again so the key can be reused. Items raised between the remote
            // subscribe and the attach are not forwarded.
            await dataStreaming.SubscribeToDatatypeAsync(ClientAppId, datatypeId, itemId, ct).ConfigureAwait(false);

            // Subscribe to global event
            dataStreaming.DatatypeStreamingEvent += localHandler;
        }
        catch
        {
            _subscriptions.Remove((datatypeId, itemId));
            throw;
        }

        return subscription;
    }

    /// <summary>
    /// Lock SubscriptionsAccess resource
    /// </summary>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>The lock, released on dispose.</returns> 
    private async Task<IDisposable> LockSubscriptionAccessAsync(CancellationToken ct)
    {
        try
        {
            // Fixed 30-second wait, independent of WaitInterval. A timeout is logged and rethrown
            // as AsyncSpinLockTimeoutException.
            return await _subscriptionsAccess.SpinAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false);
        }
        catch (AsyncSpinLockTimeoutException ex)
        {
            Log.Error($"{nameof(LockSubscriptionAccessAsync)} - {ex}").Debug(ex);
            throw;
        }
    }

    /// <summary>
    /// Retrieve Datatype subscription to the same DatatypeId
    /// </summary>
    /// <param name="datatypeId">The datatype id.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>The subscription, or null if none is found.</returns> 
    private async Task<Subscription> TryGetSubscriptionAsync(DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
    {
        using var _ = await LockSubscriptionAccessAsync(ct).ConfigureAwait(false);

        // The ItemId.All entry wins over a specific one. The specific key is tried only when no
        // wildcard subscription exists for the datatype. Returns null when neither is present.
        return _subscriptions.TryGetValue((datatypeId, ItemId.All), out var wildcardSubscription)
            ? wildcardSubscription
            : _subscriptions.TryGetValue((datatypeId, itemId), out var itemSubscription) ? itemSubscription : null;
    }

    /// <summary>
    /// Retrieve the file with the given identifier, if found.
    /// </summary>
    /// <param name="fileId">The file identifier.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>A tuple representing the file name and contents.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileId"/> is <see langword="null"/>.</exception>
    /// <exception cref="FileNotFoundException">The file could not be retrieved.</exception>
    /// <exception cref="InvalidOperationException">The hub or request handler is not running or ready.</exception>
    /// <exception cref="ClientNotRegisteredException">The client is not registered.</exception>
    protected async Task<(string FileName, string FileContents)> RetrieveFileAsync(SecureFileId fileId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(fileId, nameof(fileId));

        // Fails at once with DtpException if no app id has been set. Results and exceptions after
        // that come straight from the request handler.
        await EnsureReadinessAsync(ct).ConfigureAwait(false);

        return await RequestHandler.RetrieveFileAsync(ClientAppId, fileId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Removes the file with the given identifier, if found.
    /// </summary>
    /// <param name="fileId">The file identifier.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>The task.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileId"/> is <see langword="null"/>.</exception>
    /// <exception cref="FileNotFoundException">The file could not be removed.</exception>
    /// <exception cref="InvalidOperationException">The hub or request handler is not running or ready.</exception>
    /// <exception cref="ClientNotRegisteredException">The client is not registered.</exception>
    protected async Task RemoveFileAsync(SecureFileId fileId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(fileId, nameof(fileId));

        await EnsureReadinessAsync(ct).ConfigureAwait(false);

        await RequestHandler.RemoveFileAsync(ClientAppId, fileId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Determines whether the given file exists.
    /// </summary>
    /// <param name="fileId">The file identifier.</param>
    /// <param name="ct">A cancellation token to be used.</param>
    /// <returns>True if exists; otherwise, false.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileId"/> is <see langword="null"/>.</exception>
    /// <exception cref="InvalidOperationException">The hub or request handler is not running or ready.</exception>
    /// <exception cref="ClientNotRegisteredException">The client is not registered.</exception>
    protected async Task<bool> FileExistsAsync(SecureFileId fileId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(fileId, nameof(fileId));

        await EnsureReadinessAsync(ct).ConfigureAwait(false);

        return await RequestHandler.FileExistsAsync(ClientAppId, fileId, ct).ConfigureAwait(false);
    }
    #endregion protected methods
}
