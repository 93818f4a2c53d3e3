using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;


namespace Torritix.TechHub.Transmission;

[DtpPlugin(
    "{1c7af1c7-95e9-4db4-b049-7350c2f82a2a}",
    Name,
    Description
)]
[PluginRequires(Id = "{f92f513c-78cd-46ca-88a3-8dca12e24ae0}",
                Version = "3.5.13.8973",
                AllowDynamicResolving = false)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}",
                Version = "3.5.13.8973",
                AllowDynamicResolving = true)]
[DependencyKnownTypes(typeof(ITransmissionManager), typeof(ISecureFileStorePlugin))]
[PublishedInterface(types: [typeof(IClientRequestHandler), typeof(IConfigurationRequestHandler)])]

#pragma warning disable S1228

/// <summary>
/// Plugin responsible for routing request from a client
/// </summary>
public class ClientRequestHandler
    : BaseClientRequestHandler<IDataManager>, IClientRequestHandler, IAppRegistration, IStreamingSupport, IDataStreaming,
      IInitializationNotificationSupport, ISecureFileStoreClient, IConfigurationRequestHandler
{
    private const string Name = "Transmission Client Request Handler Plugin";
    private const string LogId = "Trns_CRH";
    private const string Description = "Routes transmission requests from clients";
    /// <summary>
    /// Its application GUID is the only caller identity accepted by the TransmitDataAsync overload
    /// that takes an explicit event time.
    /// </summary>
    internal const string OrchestratorApplicationName = "DTMOrchestrator";

    /// <summary>
    /// The agent plugin information for the ClientRequestHandler plugin.
    /// </summary>
    private readonly AgentPluginInfo AgentPluginInfo = new()
    {
        PluginName = Name,
        PluginGuid = PluginInformation.Transmission.ClientRequestHandler.Guid,
        PluginVersion = "3.5.13.8973",
        PluginDescription = Description,
        PluginApiVersion = "3.5.13.8973",
        PluginEnabled = true
    };

    private readonly PluginDependencyHelper _pluginHelper;
    /// <summary>
    /// Resolved through the helper on every access, not cached. It can be null until the dependency
    /// becomes available, which is one of the startup conditions.
    /// </summary>
    private ITransmissionManager _transmissionManager { get => _pluginHelper.GetPlugin<ITransmissionManager>(); }
    private readonly InitializationNotificationSupport _notificationSupport;

    private FileUploadApi _fileUploadApi;
    private bool _baseInitialized;

    /// <summary>
    /// Default constructor used for plugin registration.
    /// </summary>
    /// <param name="agent">Agent provides services and information to the plugin. It is set for you by the plugin framework.</param>
    public ClientRequestHandler(IAgent agent)
        : base(LogId)
    {
        // Startup is gated on two conditions: the base class reporting Available and the
        // transmission manager plugin resolving. Callers block in WaitForStartAsync until both
        // hold.
        _notificationSupport = new InitializationNotificationSupport(this, _log, [
                () => _baseInitialized,
                () => _transmissionManager != null
            ]);

        // Re-raises the helper's notification through this class's own event, so subscribers see
        // the combined startup state and not only the base class state.
        _notificationSupport.InitializationStateNotification +=
            (s, e) => InitializationStateNotification.SafeInvoke(s, e);

        // The callback may run before or after OnBaseInitialized. Each side checks both
        // conditions, so whichever arrives last signals initialization.
        _pluginHelper = new PluginDependencyHelper(agent, _log, typeof(ITransmissionManager),
            (e) =>
            {
                if (e.CurrentState != InitializationState.Initialized)
                {
                    return;
                }

                // The upload API is built here and not in the constructor because it captures the
                // transmission manager, which is only present once the dependency reports
                // Available. FileUploadAsync relies on this having run before startup is
                // signalled.
                _fileUploadApi = CreateFileUploadApi();

                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            });

        //Subscribe to base class initialization state changed event.
        base.InitializationStateNotification += OnBaseInitialized;
    }

    /// <summary>
    /// Handles the base class half of the startup condition. States other than Available are
    /// ignored, and _baseInitialized is never reset here.
    /// </summary>
    private void OnBaseInitialized(object sender, InitializationStateEventArgs e)
    {
        if (e.CurrentState != InitializationState.Initialized)
        {
            return;
        }

        _baseInitialized = true;

        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }
    }

    /// <summary>
    /// Gets the agent plugin information for the ClientRequestHandler plugin.
    /// </summary>
    /// <returns>The agent plugin information for the ClientRequestHandler plugin.</returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return AgentPluginInfo;
    }

    /// <summary>
    /// A callback that is called when the plugin has started. This is executed by the Agent.
    /// </summary>
    public void OnStartPlugin()
    {
    }

    /// <summary>
    /// A callback that is called when the plugin has stopped. This is executed by the Agent.
    /// </summary>
    public void OnStopPlugin()
    {
    }

    /// <summary>
    ///     Sends transmission data to configured TechHub instances.
    /// </summary>
    /// <param name="dataUnit">The data of any derived type from BaseTransmissionData which contains the data to be transmitted.</param>
    /// <param name="ct">
    ///     The cancellation token which will be used to request that the
    ///     operation be cancelled.
    /// </param>
    /// <returns> A unique identifier for the transmission request</returns>
    /// <exception cref="OperationCanceledException"> Thrown when the operation is cancelled via the cancellation token.</exception>
    public async Task<TransmissionId> TransmitDataAsync(BaseTransmissionData dataUnit,
                                                        CancellationToken ct)
    {
        // The null check comes first so a bad argument fails immediately instead of after a
        // possibly long startup wait.
        ArgumentNullException.ThrowIfNull(dataUnit);

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Registration is checked only after startup, since the check may depend on base class
        // state that becomes ready during initialization.
        await ValidateClientRegisteredAsync(dataUnit.ClientInfo.ClientAppId, ct).ConfigureAwait(false);

        return await _transmissionManager.TransmitDataAsync(dataUnit, ct).ConfigureAwait(false);
    }

    /// <summary>
    ///     Sends transmission data to configured TechHub instances.
    /// </summary>
    /// <param name="clientAppId"> Application guid of a client</param>
    /// <param name="dataUnit">The data of any derived type from BaseTransmissionData which contains the data to be transmitted.</param>
    /// <param name="eventCreateTime">Timestamp when the transmission data was created</param>
    /// <param name="ct">
    ///     The cancellation token which will be used to request that the
    ///     operation be cancelled.
    /// </param>
    public async Task<TransmissionId> TransmitDataAsync(ClientAppId clientAppId, BaseTransmissionData dataUnit, DateTimeOffset eventCreateTime, CancellationToken ct)
    {
        // Authorization is checked before waiting for startup, so a wrong caller is rejected at
        // once even while the plugin is still starting.
        if (clientAppId != ApplicationContracts.ApplicationGuid(OrchestratorApplicationName))
        {
            throw new UnauthorizedAccessException("Access denied. This API is restricted to use by the DTM Orchestrator only.");
        }

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // No registration check is made here, and dataUnit is not null-checked. The caller
        // identity check above is the only gate.
        return await _transmissionManager.TransmitDataAsync(dataUnit, eventCreateTime, ct).ConfigureAwait(false);
    }

    /// <summary>
    ///  Uploads the file at the given path to the cloud.
    /// </summary>
    /// <param name="path">Path to the file</param>
    /// <param name="clientInformation">Information about the Client sending the Transmission request</param>
    /// <param name="transmissionConfiguration">Transmission Configuration information. Leave null for default behavior</param>
    /// <param name="appMetadata">(Optional) Metadata to be associated with the File upload</param>
    /// <param name="requestId">(Optional) RequestId to be propagated with the bundle. Use this to ensure that all file uploads are queued
    /// with the same requestId.</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>The unique TransmissionId created for the request</returns>
    /// <exception cref="ArgumentNullException">
    /// If path is null or empty.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// ClientInformation is null or empty
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The Client ID does not represent a registered client application on the device,
    /// or the Platform Security Certificate is not found.
    /// </exception>
    public async Task<TransmissionId> FileUploadAsync(string path, ClientInformation clientInformation,
                                                        TransmissionConfiguration? transmissionConfiguration,
                                                        IEnumerable<KeyValuePair<string, string>> appMetadata,
                                                        string requestId,
                                                        CancellationToken ct = default)
    {
        // Only clientInformation is checked here. Path, metadata and requestId are passed through
        // unchanged for FileUploadApi to handle.
        ArgumentNullException.ThrowIfNull(clientInformation);
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientInformation.ClientAppId, ct).ConfigureAwait(false);

        // _fileUploadApi is assigned only in the dependency callback, so it is set once
        // WaitForStartAsync has returned.
        return await _fileUploadApi.FileUploadAsync(
            path,
            clientInformation,
            new CollectorPluginInformation
            {
                Id = AgentPluginInfo.PluginGuid,
                Version = new Version(AgentPluginInfo.PluginVersion)
            },
            transmissionConfiguration,
            appMetadata,
            requestId,
            ct
        ).ConfigureAwait(false);
    }

    /// <summary>
    /// Registers an observer to receive status updates about all transmission requests.
    ///  The observer will receive updates when transmission requests
    /// are initiated, in progress, or completed.
    /// </summary>
    /// <param name="clientAppId">Application Guid of the client registering for updates</param>
    /// <param name="observer">The observer to receive TransmissionStatus updates</param>
    /// <param name="ct">Cancellation Token</param>
    /// <returns>Task instance</returns>
    public async Task RegisterObserverAsync(ClientAppId clientAppId, IObserver<TransmissionStatus> observer, CancellationToken ct)
    {
        // An already-cancelled token fails fast without waiting for startup.
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Logged after startup but before validation, so calls from unregistered clients still
        // leave a trace.
        _log.Trace($"{nameof(RegisterObserverAsync)} invoked by {clientAppId}.");

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        await _transmissionManager.RegisterObserverAsync(clientAppId, observer, ct).ConfigureAwait(false);

    }

    /// <summary>
    /// Subscribes a client to receive status updates for a specific transmission request.
    /// The client level registration must happen first to have the client guid. Once subscribed,
    /// the client will receive updates when the status of the transmission changes until either the client unsubscribes.
    /// </summary>
    /// <param name="clientAppId">Application GUID of the client subscribing for updates</param>
    /// <param name="transmissionId">Transmission Guid</param>
    /// <param name="ct">Cancellation Token</param>
    /// <returns>Task instance</returns>
    public async Task SubscribeToTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        _log.Trace($"{nameof(SubscribeToTransmissionUpdatesAsync)} invoked by {clientAppId} for transmissionId {transmissionId}.");

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        await _transmissionManager.SubscribeToTransmissionUpdatesAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Unsubscribes a client from receiving updates for the specified transmission guid.
    /// </summary>
    /// <param name="clientAppId">Client's application Guid</param>
    /// <param name="transmissionId">Transmission Id to unsubscribe</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Task instance</returns>
    public async Task UnsubscribeFromTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        _log.Trace($"{nameof(UnsubscribeFromTransmissionUpdatesAsync)} invoked by {clientAppId} for transmissionId {transmissionId}..");

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        await _transmissionManager.UnsubscribeFromTransmissionUpdatesAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
    }

    /// <summary>
    ///  Unregisters the client from receiving transmission status updates. This removes both
    ///  the level observation as well as all specific transmission request subscriptions.
    /// </summary>
    /// <param name="clientAppId">Application Guid</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Task instance</returns>
    public async Task UnregisterObserverAsync(ClientAppId clientAppId, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        _log.Trace($"{nameof(UnregisterObserverAsync)} invoked by {clientAppId}.");

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        await _transmissionManager.UnregisterObserverAsync(clientAppId, ct).ConfigureAwait(false);
    }

    /// <summary>
    ///  Gets the transmission status for all transmissions. This can be used to query the status of all transmission requests. It will return the current status of all transmission requests, regardless of whether the client has subscribed to them or not.
    /// </summary>
    /// <param name="clientAppId">Application Guid</param>
    /// <param name="ct">cancellation Token</param>
    /// <returns>List of Transmission status</returns>

    public async Task<IEnumerable<TransmissionStatus>> GetCurrentTransmissionStatusAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        // This method does not check the token up front; cancellation is observed by the startup
        // wait and the calls that follow.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // This await has no ConfigureAwait(false), unlike the other forwarding calls, so the
        // continuation may resume on a captured context.
        return await _transmissionManager.GetCurrentTransmissionStatusAsync(clientAppId, ct);
    }

    /// <summary>
    ///  Queries the transmission status for a specific transmission request. This can be used to check the status of a transmission request without subscribing to updates. This will return the current status of the transmission request, regardless of whether the client has subscribed to it or not.
    /// </summary>
    /// <param name="clientAppId">Application Guid</param>
    /// <param name="transmissionId">Transmission Id</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Transmission status response</returns>
    public async Task<TransmissionStatus> QueryCurrentTransmissionStatusAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        return await _transmissionManager.QueryCurrentTransmissionStatusAsync(clientAppId, transmissionId, ct);
    }

    /// <inheritdoc/>
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <inheritdoc/>
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        return await _notificationSupport.GetCurrentInitializationStateAsync();
    }

    /// <summary>
    /// Cancels scheduled transmission
    /// </summary>
    /// <param name="clientAppId">Client Application Guid</param>
    /// <param name="transmissionId">Transmission Id</param>
    /// <param name="cancellationToken">cancellation Token</param>
    /// <returns>Current transmission status</returns>
    public async Task<TransmissionStatus> CancelTransmissionAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken cancellationToken)
    {
        // Links the caller's token with the base class token, so the cancel request also stops if
        // the plugin itself is shutting down. Disposing the source releases the link when the
        // method returns.
        using var cts = base.LinkToken(cancellationToken);
        // Every later step uses the linked token, not the caller's original one.
        cancellationToken = cts.Token;

        cancellationToken.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        return await _transmissionManager.CancelTransmissionAsync(clientAppId, transmissionId, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Create a new instance of the FileUploadApi.
    /// </summary>
    /// <returns>An instance of the FileUploadApi.</returns>
    internal virtual FileUploadApi CreateFileUploadApi()
    {
        // The validator and the upload API share one FileSystemUtility instance. Marked virtual so
        // the factory can be overridden.
        var fileSystemUtility = new FileSystemUtility();
        var fileValidator = new FileValidator(fileSystemUtility);
        return new FileUploadApi(this._transmissionManager, fileSystemUtility, fileValidator, _log);
    }

    /// <summary>
    /// Sets the transmission privacy mode for the client registered by the clientAppId.
    /// </summary>
    /// <param name="privacyMode">PrivacyMode enum</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Task instance</returns>
    public async Task SetTransmissionPrivacyModeAsync(TransmissionPrivacyMode privacyMode, CancellationToken cancellationToken)
    {
        // Privacy mode and proxy settings are applied agent-wide, with no client registration
        // check, unlike the per-client status calls.
        cancellationToken.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        await _transmissionManager.SetTransmissionPrivacyModeAsync(privacyMode, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Gets the transmission privacy mode for all agent level information.
    /// </summary>
    /// <param name="ct">Cancellation token</param>
    /// <returns>PrivacyMode enum</returns>
    public async Task<TransmissionPrivacyMode> GetTransmissionPrivacyModeAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _transmissionManager.GetTransmissionPrivacyModeAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// All arguments are validated before the startup wait, so bad input is rejected even during
    /// startup.
    /// </summary>
    public async Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(proxySettings);
        ArgumentException.ThrowIfNullOrEmpty(proxySettings.Host);
        // Valid ports are 0 to 65535 inclusive. For example, 8080 passes, while -1 and 65536
        // throw.
        if (proxySettings.Port < 0 || proxySettings.Port > 65535)
        {
            throw new ArgumentException($"ProxyPort must be a {0} or positive integer and less then {65535}.", nameof(proxySettings.Port));
        }

        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        await _transmissionManager.ApplyProxySettingsAsync(proxySettings, cancellationToken).ConfigureAwait(false);
    }

    public async Task ResetProxySettingsAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        await _transmissionManager.ResetProxySettingsAsync(cancellationToken).ConfigureAwait(false);
    }
}

/// <summary>
/// Identifies the plugin that sent an upload: its GUID and parsed version. Because it is a struct,
/// each call builds its own copy.
/// </summary>
internal struct CollectorPluginInformation
{
    public Guid Id { get; init; }
    public Version Version { get; init; }
}
#pragma warning restore S1228
