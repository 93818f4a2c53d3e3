/*
 * Routes client telemetry and transmission requests to dependent plugins once those plugins are
 * ready. The constructor creates proxies for the transmission manager, configuration request
 * handler, client request handler and telemetry consent plugins, then builds an IPlatinum from
 * them. The request methods run in a fixed order: argument checks, a wait on _notificationSupport,
 * where most also confirm the calling client is registered, and then the call is forwarded to
 * _platinum, _transmissionManager or _transmissionConfigurationRequestHandler. Those waits are
 * released by OnBaseInitialized, which fires when the base reports Initialized and all readiness
 * conditions hold; it then switches PluginCondition from error to running. PluginCondition is read
 * and written under a lock, and each change is passed to subscribers without awaiting them.
 */
using System.Collections.Concurrent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Common;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Transmission;
using NGA.Manager.Interfaces;

namespace Torritix.DTM.Platinum.ClientRequestHandler;

/// <summary>
/// Platinum Telemetry Request Handler Plugin implementation.
/// </summary>
[DtpPlugin("{946d728f-5f4a-46f5-b932-20b9ea5206fc}", Name, Description)]
[PluginRequires(
  Id = "{f92f513c-78cd-46ca-88a3-8dca12e24ae0}",
  Version = "3.5.13.8973",
  AllowDynamicResolving = false)]
[PluginRequires(
  Id = "{1c7af1c7-95e9-4db4-b049-7350c2f82a2a}",
  Version = "3.5.13.8973",
  AllowDynamicResolving = false)]
[PluginRequires(
  Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}",
  Version = "3.5.13.8973",
  AllowDynamicResolving = true)]
[DependencyKnownTypes(
  typeof(ITransmissionManager),
  typeof(IClientRequestHandler),
  typeof(ISecureFileStorePlugin))]
[PublishedInterface(typeof(IPlatinumClientRequestHandler))]
public class PlatinumRequestHandler : BaseClientRequestHandler<IDataManager>, IAgentPlugin, IPlatinumClientRequestHandler, IPlatinum, IFrameworkPluginConditionNotification
{
  private const string Name = "Platinum Transmission Client Request Handler Plugin";
  private const string Description = "Routes Platinum transmission requests from clients";
  /// <summary>
  /// Passed to the base constructor as this plugin's log identifier.
  /// </summary>
  private const string LogId = "PlatinumTxCRH";
  /// <summary>
  /// Parsed with new Guid in GetAgentPluginInfo; it holds the same GUID string as the DtpPlugin
  /// attribute, so the two should stay in step.
  /// </summary>
  private const string Id = "{946d728f-5f4a-46f5-b932-20b9ea5206fc}";

  /// <summary>
  /// Holds the named readiness checks; the request methods await WaitForStartAsync on it, and those
  /// waits are released only by SignalInitialization in OnBaseInitialized.
  /// </summary>
  private readonly InitializationNotificationSupport _notificationSupport;
  /// <summary>
  /// Assigned once in the constructor from CreatePlatinum; the "Platinum is ready" condition passes
  /// only when it is not null.
  /// </summary>
  private IPlatinum _platinum;
  /// <summary>
  /// Created as a PluginProxy in the constructor; its readiness lambda calls IsReady on the proxy.
  /// </summary>
  private readonly IClientRequestHandler _clientRequestHandler;
  private readonly IConfigurationRequestHandler _transmissionConfigurationRequestHandler;
  private readonly ITransmissionManager _transmissionManager;
  /// <summary>
  /// Used only when building Platinum and in its readiness check; no request method here calls it
  /// directly.
  /// </summary>
  private readonly ITelemetryConsent _telemetryConsent;

  /// <summary>
  /// Starts as an error condition and becomes running only when OnBaseInitialized finds every
  /// readiness condition met.
  /// </summary>
  private PluginCondition _pluginCondition = new PluginErrorCondition();
  /// <summary>
  /// Its token goes to each asynchronous dispatch of PluginConditionChangeHandler.
  /// </summary>
  private readonly CancellationTokenSource _pluginConditionCancellation = new();
  /// <summary>
  /// Guards _pluginCondition, so a read never overlaps a write from another thread.
  /// </summary>
  private readonly object _pluginConditionLock = new();

  /// <inheritdoc/>
  public event EventHandler PluginConditionChangeHandler;

  /// <inheritdoc/>
  public virtual PluginCondition PluginCondition
  {
    // Reads under the same lock as the setter, so callers get the last stored condition.
    get
    {
      lock (_pluginConditionLock)
      {
        return _pluginCondition;
      }
    }
    set
    {
      // The store, the trace and the event dispatch all happen inside this lock.
      lock (_pluginConditionLock)
      {
        _pluginCondition = value;
        // Uses a null-conditional call, so the trace is skipped when no logger is present.
        _log?.Trace($"{nameof(PluginCondition)} changed to {value}");
        // With no subscribers, the new value is stored and traced and nothing else happens.
        if (PluginConditionChangeHandler == null)
        {
          return;
        }

        // Raises the event through AsyncFireAndForget with this as sender, empty args and the
        // plugin's cancellation token; the setter does not await the handlers.
        PluginConditionChangeHandler.AsyncFireAndForget(this, EventArgs.Empty, _pluginConditionCancellation.Token, null);
      }
    }
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="PlatinumRequestHandler"/> class.
  /// </summary>
  /// <param name="agent">Agent</param>
  public PlatinumRequestHandler(IAgent agent)
    : base(LogId)
  {
    // Goes through the setter rather than the field, so this initial error state is also traced.
    PluginCondition = new PluginErrorCondition();
    // The lambdas read the fields only when the conditions are evaluated, so the fields may still
    // be unset at this point. Each proxy condition passes when the field is not a PluginProxy or
    // when the proxy reports IsReady. For example, a transmission manager proxy whose IsReady
    // returns false makes InitializationConditionsMet false, and startup is not signalled.
    _notificationSupport = new(this, _log, [
      new("TransmissionManager is ready", () => _transmissionManager is not PluginProxy transmissionManager || transmissionManager.IsReady()),
      new("TransmissionConfigRequestHandler is ready", () => _transmissionConfigurationRequestHandler is not PluginProxy transmissionConfigurationRequestHandler || transmissionConfigurationRequestHandler.IsReady()),
      new("Clientrequesthandler is ready", () => _clientRequestHandler is not PluginProxy clientRequestHandler || clientRequestHandler.IsReady()),
      new("TelemetryConsent is ready", () => _telemetryConsent is not PluginProxy telemetryConsent || telemetryConsent.IsReady()),
      new("Platinum is ready", () => _platinum is not null),
    ]);
    // The four proxies are created from the agent before CreatePlatinum runs, because Platinum
    // receives them as constructor arguments.
    _transmissionManager = PluginProxy.Create<ITransmissionManager>(agent);
    _transmissionConfigurationRequestHandler = PluginProxy.Create<IConfigurationRequestHandler>(agent);
    _clientRequestHandler = PluginProxy.Create<IClientRequestHandler>(agent);
    _telemetryConsent = PluginProxy.Create<ITelemetryConsent>(agent);
    // Called after the proxies exist; if it were moved above them, Platinum would receive null
    // dependencies.
    _platinum = CreatePlatinum();
    // Subscribed last, so OnBaseInitialized can only run after all fields it checks have been
    // assigned.
    InitializationStateNotification += OnBaseInitialized;
  }

  /// <inheritdoc/>
  public AgentPluginInfo GetAgentPluginInfo()
  {
    // The version strings are hard-coded and match the version used in the PluginRequires
    // attributes.
    return new AgentPluginInfo
    {
      PluginName = Name,
      PluginGuid = new Guid(Id),
      PluginVersion = "3.5.13.8973",
      PluginDescription = Description,
      PluginApiVersion = "3.5.13.8973",
      PluginEnabled = true,
    };
  }

  /// <inheritdoc/>
  public void OnStartPlugin()
  {
  }

  /// <inheritdoc/>
  public void OnStopPlugin()
  {
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // The null check runs before the startup wait, so a missing configuration fails at once, even
    // before the plugin is ready.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    // Suspends the call until startup is signalled; cancelling ct ends the wait.
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    // The request is forwarded only if this base-class registration check for the configuration's
    // ClientAppId completes without throwing.
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    // Returns whatever TransmissionId Platinum assigns to the event.
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, dataClassificationId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, bool eventState, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // Follows the same check, wait, validate and forward order as the tag-only overload, adding
    // the boolean state.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventState, dataClassificationId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, double eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // Same order as the other overloads; the double value is passed on unchanged.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, string eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // Same order; the string value goes to Platinum without further checks here.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // Same order; the key/value pairs are passed through as given, and they are not enumerated
    // here.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> OneTimePingAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // A one-time ping goes through the same null check, startup wait and registration check before
    // Platinum sends it.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.OneTimePingAsync(platinumConfiguration, dataClassificationId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> HeartbeatAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // Heartbeats pass the same gates as events before reaching Platinum.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.HeartbeatAsync(platinumConfiguration, dataClassificationId, ct).ConfigureAwait(false);
  }
  /// <inheritdoc/>
  public async Task<TransmissionId> UploadTextLogFileAsync(PlatinumConfiguration platinumConfiguration, string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata, DataClassificationId dataClassificationId, CancellationToken ct = default)
  {
    // Only the configuration is null-checked here; logFilePath and customMetadata are handed to
    // Platinum unchecked.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.UploadTextLogFileAsync(platinumConfiguration, logFilePath, customMetadata, dataClassificationId, ct).ConfigureAwait(false);
  }
  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    // This overload and those below mirror the ones above, adding a TransmissionOptions value that
    // is forwarded unchanged.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, bool eventState, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventState, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, double eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    // Same as the double overload, with the transmission option passed through.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, string eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    // Same as the key/value overload, with the transmission option passed through.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.LogEventAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> OneTimePingAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    // Same as the ping overload above, with the transmission option added.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.OneTimePingAsync(platinumConfiguration, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionId> HeartbeatAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    // Same as the heartbeat overload above, with the transmission option added.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.HeartbeatAsync(platinumConfiguration, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }
  /// <inheritdoc/>
  public async Task<TransmissionId> UploadTextLogFileAsync(PlatinumConfiguration platinumConfiguration, string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
  {
    // Same as the upload overload above; the path and metadata are still not checked here.
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    return await _platinum.UploadTextLogFileAsync(platinumConfiguration, logFilePath, customMetadata, dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task RegisterObserverAsync(ClientAppId clientAppId, IObserver<TransmissionStatus> observer, CancellationToken ct)
  {
    // Checks cancellation first, so an already-cancelled token throws before any waiting.
    ct.ThrowIfCancellationRequested();
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    // Logs only after startup completes, and uses _log without a null check, unlike the
    // PluginCondition setter.
    _log.Trace($"{nameof(RegisterObserverAsync)} invoked by {clientAppId}.");
    await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
    // Observer registration goes straight to the transmission manager and bypasses Platinum.
    await _transmissionManager.RegisterObserverAsync(clientAppId, observer, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task SubscribeToTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
  {
    // Same order as RegisterObserverAsync: cancellation check, startup wait, trace, registration
    // check, then forward.
    ct.ThrowIfCancellationRequested();
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    _log.Trace($"{nameof(SubscribeToTransmissionUpdatesAsync)} invoked by {clientAppId} for transmissionId {transmissionId}.");
    await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
    // The subscription is keyed by both the client id and the transmission id.
    await _transmissionManager.SubscribeToTransmissionUpdatesAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task UnsubscribeFromTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
  {
    // Mirrors SubscribeToTransmissionUpdatesAsync, forwarding the removal to the transmission
    // manager.
    ct.ThrowIfCancellationRequested();
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    _log.Trace($"{nameof(UnsubscribeFromTransmissionUpdatesAsync)} invoked by {clientAppId} for transmissionId {transmissionId}..");
    await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
    await _transmissionManager.UnsubscribeFromTransmissionUpdatesAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task UnregisterObserverAsync(ClientAppId clientAppId, CancellationToken ct = default)
  {
    // Same order as RegisterObserverAsync; only the client id is needed to remove the observer.
    ct.ThrowIfCancellationRequested();
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    _log.Trace($"{nameof(UnregisterObserverAsync)} invoked by {clientAppId}.");
    await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
    await _transmissionManager.UnregisterObserverAsync(clientAppId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<IEnumerable<TransmissionStatus>> GetCurrentTransmissionStatusAsync(ClientAppId clientAppId, CancellationToken ct = default)
  {
    // There is no explicit cancellation check here; cancellation is observed only through the
    // calls that take ct.
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
    return await _transmissionManager.GetCurrentTransmissionStatusAsync(clientAppId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<TransmissionStatus> QueryCurrentTransmissionStatusAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
  {
    // Returns the transmission manager's status for a single transmission after the same startup
    // and registration gates.
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
    return await _transmissionManager.QueryCurrentTransmissionStatusAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task ApplyProxySettingsAsync(PlatinumConfiguration platinumConfiguration, NetworkProxySettings proxySettings, CancellationToken ct = default)
  {
    // All argument checks run before the startup wait, so invalid settings are rejected even while
    // the plugin is still starting.
    ct.ThrowIfCancellationRequested();
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
    ArgumentNullException.ThrowIfNull(proxySettings, nameof(proxySettings));
    // Rejects a null or empty proxy host.
    ArgumentException.ThrowIfNullOrEmpty(proxySettings.Host, nameof(proxySettings.Host));
    // Allows ports from 0 to 65535; for example, -1 or 70000 throws here, while 8080 passes.
    if (proxySettings.Port is < 0 or > ushort.MaxValue)
    {
      throw new ArgumentOutOfRangeException(nameof(proxySettings.Port), proxySettings.Port, $"ProxyPort must be a {0} or positive integer within a range of 0 and {ushort.MaxValue}.");
    }
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    _log.Trace("ApplyProxySettingsAsync is invoked on _transmissionConfigurationRequestHandler.");
    // The configuration is used only to find the client to validate; only proxySettings reaches
    // the configuration handler.
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    await _transmissionConfigurationRequestHandler.ApplyProxySettingsAsync(proxySettings, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task ResetProxySettingsAsync(PlatinumConfiguration platinumConfiguration, CancellationToken ct = default)
  {
    // Same gates as ApplyProxySettingsAsync, but there are no proxy settings to check.
    ct.ThrowIfCancellationRequested();
    ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));

    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    _log.Trace("ResetProxySettingsAsync is being invoked on _transmissionConfigurationRequestHandler.");
    await ValidateClientRegisteredAsync(platinumConfiguration.ClientInfo.ClientAppId, ct).ConfigureAwait(false);
    // The reset is forwarded without any client-specific data.
    await _transmissionConfigurationRequestHandler.ResetProxySettingsAsync(ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public async Task<string> GetApplicationNameAsync(ClientAppId clientAppId, CancellationToken ct)
  {
    // Waits for startup but, unlike most request methods, does not check that the client is
    // registered before the base lookup.
    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    return await GetAppNameAsync(clientAppId, ct).ConfigureAwait(false);
  }

  /// <inheritdoc/>
  public Task<PluginCondition> CurrentConditionAsync()
  {
    // Returns an already-completed task holding the condition read under the lock; it does not
    // wait for startup.
    return Task.FromResult(PluginCondition);
  }

  /// <summary>
  /// Virtual, so a derived type can return another IPlatinum. Because the constructor calls it, an
  /// override runs before the derived constructor body.
  /// </summary>
  internal virtual IPlatinum CreatePlatinum()
  {
    // Hands Platinum the four dependency proxies and this plugin's logger.
    return new Platinum(_transmissionManager, _transmissionConfigurationRequestHandler, _clientRequestHandler, _telemetryConsent, _log);
  }

  private void OnBaseInitialized(object sender, InitializationStateEventArgs e)
  {
    // Any state other than Initialized is ignored.
    if (e.CurrentState != InitializationState.Initialized)
    {
      return;
    }

    // Within this class, this is the only place that signals startup or sets the running
    // condition; if any check fails here, waiting requests stay blocked and the condition stays as
    // error.
    if (_notificationSupport.InitializationConditionsMet())
    {
      // Releases the pending WaitForStartAsync calls before the condition changes to running.
      _notificationSupport.SignalInitialization();
      PluginCondition = new PluginRunningCondition();
    }
  }
}
