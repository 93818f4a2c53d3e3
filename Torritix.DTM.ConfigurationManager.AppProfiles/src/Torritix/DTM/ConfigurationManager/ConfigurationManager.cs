/*
 * Acts as a host plugin that serves configuration requests for client applications and answers
 * whether telemetry transmission and auditing are enabled. Profile requests go to an app config
 * profile manager built over a persistent store, and any failure other than cancellation is
 * rethrown as ConfigurationException. Flag requests are accepted only from a fixed set of
 * application ids. They are parsed from the JSON "Profile:Orchestrator" section: transmission
 * flags go to the persistent store and privacy mode goes to the registry and the transmission
 * manager. Flag requests and transmission queries both wait until initialization reports that the
 * consent value is known and a transmission manager is present.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.ConfigurationManager.AppProfiles;
using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Transmission;
using Microsoft.Extensions.Configuration;
using Microsoft.Win32;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using IConfigurationRequestHandler = Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator.IConfigurationRequestHandler;

namespace Torritix.DTM.ConfigurationManager;

/// <summary>
/// Registers the plugin identity, requires the telemetry consent plugin with dynamic resolving, and
/// lists the interfaces other plugins can obtain from this one.
/// </summary>
[DtpPlugin("{5B615E53-F9E3-4357-B08B-3A68CFC705B2}", "Configuration Manager Plugin", "Plugin to handle configuration requests.")]
[DtpPublisher]
[PluginRequires(Id = TelemetryConsentPluginId, Version = "3.5.13.8973", AllowDynamicResolving = true)]
[DependencyKnownTypes([
    typeof(ITelemetryConsent),
    typeof(ITransmissionManager)
])]
[PublishedInterface([
    typeof(IConfigurationRequestHandler),
    typeof(IInitializationNotificationSupport),
    typeof(ISupportAssistTransmissionFlagsProvider),
    typeof(ITelemetryAuditFlagsProvider)
])]

public class ConfigurationManager : IAgentPlugin, IInitializationNotificationSupport,
    IConfigurationRequestHandler, ISupportAssistTransmissionFlagsProvider, ITelemetryAuditFlagsProvider
{
    private const string Name = "Configuration Manager Plugin";

    /// <summary>
    /// Log category used when the constructor receives no log.
    /// </summary>
    private const string LogId = "CfgManager";

    private const string Description = "Plugin to handle configuration requests.";

    private const string TelemetryConsentPluginId = "{3B0E026C-40B7-4914-9067-42BEDCE5609F}";

    private readonly IAgent _agent;

    private readonly IDtpLog _log;
    private readonly DebugEx _debugEx;
    private readonly ITelemetryConsent _telemetryConsent;

    /// <summary>
    /// Only these ids may call ApplyFlagConfiguration; membership is tested with Contains, so
    /// ClientAppId equality decides.
    /// </summary>
    private readonly ClientAppId[] _supportAssistAppIds =
    [
        ApplicationContracts.ApplicationGuid("SupportAssist"),
        ApplicationContracts.ApplicationGuid("SupportAssist-Commercial"),
        ApplicationContracts.ApplicationGuid("SupportAssist-Persistence")
    ];

    /// <summary>
    /// Holds the readiness conditions, the start wait, and the initialization state that callers
    /// query.
    /// </summary>
    private readonly InitializationNotificationSupport _notificationSupport;

    /// <summary>
    /// Tri-state consent kept in an int so that reads and writes are atomic across threads; null
    /// means consent has not been read yet.
    /// </summary>
    private bool? _isConsentGiven
    {
        get
        {
            // Compare-exchange with equal comparand and value never changes the field, so it works
            // as an atomic read.
            int value = Interlocked.CompareExchange(ref _isConsentGivenValue, 0, 0);
            if (value != -1)
            {
                return value == 1;
            }

            return null;
        }
        set
        {
            // Encoding: true becomes 1, false becomes 0, and null becomes -1.
            int convertedValue = value.HasValue ? (value.Value ? 1 : 0) : -1;
            Interlocked.Exchange(ref _isConsentGivenValue, convertedValue);
        }
    }
    /// <summary>
    /// Starts at -1 so consent stays unknown, and initialization unmet, until
    /// CheckTelemetryValueAsync assigns it.
    /// </summary>
    private int _isConsentGivenValue = -1;

    /// <summary>
    /// Each of these two names is the JSON key under Profile:Orchestrator, the persistent store key
    /// and the registry override value name.
    /// </summary>
    private const string MidnightTransmission = "MidnightTransmission";
    private const string RealtimeTransmission = "RealtimeTransmission";
    private const string TelemetryAudit = "TelemetryAudit";
    /// <summary>
    /// Values "Enabled" or "Disabled" under this key take precedence over stored flags in
    /// IsTransmissionEnabledAsync.
    /// </summary>
    private const string TransmissionConfigKey = @"SOFTWARE\Torritix\DTP.Transmission\Configuration";
    /// <summary>
    /// Only the existence of this key matters; it is the fallback answer for transmission and audit
    /// queries.
    /// </summary>
    private const string CornerstoneRegistryKeyPath = @"SOFTWARE\TORRITIX\CLIENTDEVICEMANAGER";
    /// <summary>
    /// Holds the privacy mode as a DWORD that GetCurrentPrivacyMode reads and SavePrivacyMode
    /// writes.
    /// </summary>
    private const string OrchestratorConfigKey = @"SOFTWARE\Torritix\DTP.Orchestrator\Configuration";

    /// <summary>
    /// Cached flags; null means no explicit setting, so the registry key fallback applies. They are
    /// filled by LoadTransmissionFlags and replaced by ApplyFlagConfiguration.
    /// </summary>
    private bool? _midnightTransmissionEnabled;
    private bool? _realtimeTransmissionEnabled;

    /// <summary>
    /// Underlying values 0, 1 and 2 match the integers GetPrivacyModeValue produces for the same
    /// names.
    /// </summary>
    private enum PrivacyModes
    {
        Disabled,
        AnonymizeAtTransmission,
        AnonymizeAtCollection
    }

    private const string PrivacyModeSection = "PrivacyMode";
    private const string PrivacyModeKey = "PrivacyMode";
    /// <summary>
    /// Accepted privacy mode strings; they are compared case-insensitively.
    /// </summary>
    private const string PrivacyModeAnonymizeAtTransmission = "AnonymizeAtTransmission";
    private const string PrivacyModeAnonymizeAtCollection = "AnonymizeAtCollection";
    private const string PrivacyModeDisabled = "Disabled";

    /// <summary>
    /// Order matters: the log must exist before the debug helper and notification support, and the
    /// persistent store must be assigned before the profile manager is created and the flags are
    /// loaded.
    /// </summary>
    internal ConfigurationManager(IAgent agent, IPersistentStore? persistentStore, IDtpLog? log)
    {
        _agent = agent;

        _log = log ?? DtpLog.Create(LogId);

        _debugEx = new(_log);

        // The lambdas read the fields at check time, so readiness becomes true once consent is
        // read and a transmission manager is assigned.
        _notificationSupport = new InitializationNotificationSupport(this, _log,
            new Func<bool>[]
            {
                () => _isConsentGiven.HasValue,
                () => _transmissionManager is not null
            });

        // Re-raises readiness changes as this plugin's own event; SafeInvoke is called on the
        // event field even when it has no subscribers.
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

        // Lets a transmission manager that starts later still satisfy the readiness condition.
        _agent.PluginManager.PluginsStarted += PluginManager_PluginsStarted;

        _persistentStore = persistentStore ?? new PersistentStore(_log);

        _appConfigProfileManager = AppConfigProfileManagerFactory.CreateManager(_persistentStore);

        // Reads the store under its lock, so the store must be set by this point.
        LoadTransmissionFlags();

        // Only logs the current audit state; it stores nothing.
        LoadAuditFlags();

        _transmissionManager = PluginProxy.Create<ITransmissionManager>(_agent);
        _telemetryConsent = PluginProxy.Create<ITelemetryConsent>(_agent);
    }

    /// <summary>
    /// Handles a transmission manager that arrives through a PluginsStarted batch. SingleOrDefault
    /// throws if the batch holds more than one. An already assigned manager is kept, and readiness
    /// is re-checked either way.
    /// </summary>
    private void PluginManager_PluginsStarted(object? sender, PluginsStartedEventArgs e)
    {
        ITransmissionManager? transmissionManager = e.ChangedPlugins
                                                     .OfType<ITransmissionManager>()
                                                     .SingleOrDefault();
        if (transmissionManager is null)
        {
            return;
        }

        if (_transmissionManager is null)
        {
            _transmissionManager = transmissionManager;
        }

        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }
    }

    /// <summary>
    /// Host-facing constructor; passing null makes the internal constructor create the default
    /// persistent store and log.
    /// </summary>
    public ConfigurationManager(IAgent agent) : this(agent, null, null)
    {
    }

    public AgentPluginInfo GetAgentPluginInfo()
    {
        return new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = PluginInformation.Configuration.Manager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };
    }

    /// <summary>
    /// Returns at once; initialization runs on the thread pool, and the discarded task's exceptions
    /// are not observed here.
    /// </summary>
    public void OnStartPlugin()
    {
        using var trace = _debugEx.TraceEntryAndExit();
        _ = Task.Run(InitializeAsync);
    }

    /// <summary>
    /// Stopping only performs the disposal below.
    /// </summary>
    public void OnStopPlugin()
    {
        using var trace = _debugEx.TraceEntryAndExit();
        Dispose();
    }

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        return await _notificationSupport.GetCurrentInitializationStateAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Subscribes before the first read so that a consent change during the read still triggers
    /// another read. It then signals initialization if both conditions hold.
    /// </summary>
    private async Task InitializeAsync()
    {
        _telemetryConsent.TelemetryConsentChanged += TelemetryConsentChanged;

        await CheckTelemetryValueAsync().ConfigureAwait(false);

        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }
    }

    /// <summary>
    /// Fire-and-forget re-read; the returned task is discarded, so its outcome is not awaited.
    /// </summary>
    private void TelemetryConsentChanged(object? _, EventArgs e)
    {
        _ = CheckTelemetryValueAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Applies the default profile. Cancellation is checked before any work, and
    /// OperationCanceledException passes through unchanged.
    /// </summary>
    public async Task ApplyCoreConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            await _appConfigProfileManager.ApplyDefaultAppConfigProfileAsync(appId, jsonConfiguration, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new ConfigurationException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Same pattern as ApplyCoreConfiguration, but for the app-specific profile.
    /// </summary>
    public async Task ApplyAppConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            await _appConfigProfileManager.ApplyAppConfigProfileAsync(appId, jsonConfiguration, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new ConfigurationException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Removes the app-specific profile; errors are wrapped as in the other profile methods.
    /// </summary>
    public async Task ClearAppConfigurationAsync(ClientAppId appId, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            await _appConfigProfileManager.ClearAppConfigProfileAsync(appId, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new ConfigurationException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Validates JSON only as an app profile type, without applying it.
    /// </summary>
    public async Task ValidateAppConfigurationAsync(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            await _appConfigProfileManager.ValidateAsync(appId, ConfigProfileType.AppConfigProfile, jsonConfiguration, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new ConfigurationException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Returns the set reported by the profile manager; errors are wrapped in
    /// ConfigurationException.
    /// </summary>
    public async Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfilesAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            return await _appConfigProfileManager.GetClientsWithCustomAppConfigProfiles(cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new ConfigurationException(ex.Message, ex);
        }
    }

    private readonly IPersistentStore _persistentStore;
    private readonly IAppConfigProfileManager _appConfigProfileManager;
    /// <summary>
    /// Not readonly because PluginManager_PluginsStarted may assign it after construction.
    /// </summary>
    private ITransmissionManager _transmissionManager;

    /// <summary>
    /// This request kind always fails with NotSupportedException.
    /// </summary>
    public Task ApplyITProConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// A null appId throws before the try block. Other failures, including an unsupported app,
    /// invalid JSON or cancellation during the wait, are logged and rethrown. The method waits for
    /// initialization before parsing. For example,
    /// {"Profile":{"Orchestrator":{"MidnightTransmission":"Enabled"}}} caches true and stores 1
    /// under MidnightTransmission.
    /// </summary>
    public async Task ApplyFlagConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(appId);
        try
        {
            if (!_supportAssistAppIds.Contains(appId))
            {
                string exceptionMessage = $"The {appId} sub-agent is not supported as an DTM Configuration Request Handler consumer.";
                _log?.Error(exceptionMessage);
                throw new UnsupportedAppException(exceptionMessage);
            }

            await _notificationSupport.WaitForStartAsync(cancellationToken);

            // The JSON is read through the configuration builder, which addresses nested objects
            // with colon paths and matches keys case-insensitively.
            using var jsonStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonConfiguration));
            var configurationSection = new ConfigurationBuilder()
                                            .AddJsonStream(jsonStream)
                                            .Build()
                                            .GetSection("Profile:Orchestrator");

            // MidnightTransmission flag
            var midnightTransmissionValue = configurationSection[MidnightTransmission];
            // Missing or empty values leave the cached flag untouched. An unrecognized value sets
            // the cached flag to null but saves nothing.
            if (!string.IsNullOrEmpty(midnightTransmissionValue))
            {
                _midnightTransmissionEnabled = IsEnabled(midnightTransmissionValue);
                if (_midnightTransmissionEnabled is not null)
                {
                    SaveFlag(MidnightTransmission, _midnightTransmissionEnabled);
                }
            }

            // RealtimeTransmission flag
            var realtimeTransmissionValue = configurationSection[RealtimeTransmission];
            if (!string.IsNullOrEmpty(realtimeTransmissionValue))
            {
                _realtimeTransmissionEnabled = IsEnabled(realtimeTransmissionValue);
                if (_realtimeTransmissionEnabled is not null)
                {
                    SaveFlag(RealtimeTransmission, _realtimeTransmissionEnabled);
                }
            }

            // PrivacyMode
            var privacyModeValue = configurationSection[PrivacyModeKey];
            // Privacy mode is handled per request but stored machine-wide in the registry; appId
            // is passed but not used in the shown body.
            if (!string.IsNullOrEmpty(privacyModeValue))
            {
                SavePrivacyMode(appId, privacyModeValue);
            }
        }
        catch (Exception ex)
        {
            _log?.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Deletes any existing entry first, so a null flag means "remove". Values are stored as 1 or 0
    /// to match IsFlagEnabled's int read. The store object itself is the lock shared with
    /// LoadTransmissionFlags, and errors are logged and swallowed.
    /// </summary>
    private void SaveFlag(string keyName, bool? flagValue)
    {
        _log?.Trace($"Saving flag \"{keyName}({flagValue})\" into Persistent Store.");
        lock (_persistentStore)
        {
            try
            {
                if (_persistentStore.ContainsKey(keyName))
                {
                    _persistentStore.Remove(keyName);
                }

                if (flagValue is null)
                {
                    return;
                }

                _persistentStore.SetValue(keyName, flagValue == true ? 1 : 0);
            }
            catch (Exception ex)
            {
                _log?.Error($"\"{ex.Message}\" in SaveFlag").Debug(ex, $"key({keyName ?? "null"}) flagValue({flagValue})");
            }
        }
    }

    private void LoadTransmissionFlags()
    {
        lock (_persistentStore)
        {
            _midnightTransmissionEnabled = IsFlagEnabled(MidnightTransmission);
            _realtimeTransmissionEnabled = IsFlagEnabled(RealtimeTransmission);
        }
        _log?.Trace($"Flags value loaded from Persistent Store: _midnightTransmissionEnabled({_midnightTransmissionEnabled}) _realtimeTransmissionEnabled({_realtimeTransmissionEnabled})");
    }

    private void LoadAuditFlags()
    {
        _log?.Trace($"Flags value loaded TelemetryAuditEnabled({RetrieveClientDeviceManagerEnabled()})");
    }

    /// <summary>
    /// A missing or unreadable key gives null; any nonzero int gives true, for example 1 gives true
    /// and 0 gives false.
    /// </summary>
    private bool? IsFlagEnabled(string key)
    {
        var (success, value) = _persistentStore.TryGetValue<int>(key);
        if (!success)
        {
            return null;
        }

        return value != 0;
    }

    /// <summary>
    /// Matches "Enabled" or "Disabled" case-insensitively; null or any other text gives null. The
    /// Disabled comparison reuses the privacy mode constant, whose text is "Disabled".
    /// </summary>
    private static bool? IsEnabled(string? enabledOrDisabled)
    {
        if (string.Equals(enabledOrDisabled, "Enabled", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        else if (string.Equals(enabledOrDisabled, PrivacyModeDisabled, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        return null;
    }

    /// <summary>
    /// Only GetTelemetryConsentException is mapped to false, so after it returns normally, consent
    /// is known; other exceptions propagate and leave the previous value.
    /// </summary>
    public async Task CheckTelemetryValueAsync(CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            _isConsentGiven = await _telemetryConsent.GetTelemetryConsentAsync().ConfigureAwait(false);
        }
        catch (GetTelemetryConsentException)
        {
            _isConsentGiven = false;
        }
    }

    public async Task<bool> IsMidnightTransmissionEnabledAsync(CancellationToken ct)
    {
        return await IsTransmissionEnabledAsync(MidnightTransmission, _midnightTransmissionEnabled, ct).ConfigureAwait(false);
    }

    public async Task<bool> IsRealtimeTransmissionEnabledAsync(CancellationToken ct)
    {
        return await IsTransmissionEnabledAsync(RealtimeTransmission, _realtimeTransmissionEnabled, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Wraps the synchronous registry probe; no await happens, and the token is ignored.
    /// </summary>
    public Task<bool> RetrieveClientDeviceManagerEnabledAsync(CancellationToken ct)
    {
        return Task.FromResult(RetrieveClientDeviceManagerEnabled());
    }

    /// <summary>
    /// Uses the 64-bit registry view regardless of process bitness. It returns true only when the
    /// subkey exists, whatever its values. It is virtual so that the probe can be replaced.
    /// </summary>
    internal virtual bool RetrieveClientDeviceManagerEnabled()
    {
        using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
        using (RegistryKey? rk = hklm.OpenSubKey(CornerstoneRegistryKeyPath))
        {
            return rk is not null;
        }
    }

    /// <summary>
    /// Precedence is registry override, then cached flag, then registry key presence. For example,
    /// an override of "Disabled" gives false even if the stored flag is true; with no override and
    /// a null flag, the answer is whether the key exists.
    /// </summary>
    private async Task<bool> IsTransmissionEnabledAsync(string key, bool? flag, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        bool? registryOverride = CheckForRegistryOverride(key);
        if (registryOverride != null)
        {
            return registryOverride.Value;
        }

        if (flag.HasValue)
        {
            return flag.Value;
        }

        return await RetrieveClientDeviceManagerEnabledAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// A blank key gives null without touching the registry. The value must be a string, otherwise
    /// "as string" yields null and so does the result. Registry errors are logged as warnings and
    /// also give null.
    /// </summary>
    internal virtual bool? CheckForRegistryOverride(string key)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            return null;
        }

        try
        {
            using var cfgHive = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(TransmissionConfigKey);
            return IsEnabled(cfgHive?.GetValue(key) as string);
        }
        catch (Exception ex)
        {
            _log?.Warning("Error occurred while checking registry override: " + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Saves the privacy mode for a given client application ID.
    /// </summary>
    /// <param name="appId">The client application ID.</param>
    /// <param name="privacyMode">The privacy mode to save.</param>
    private void SavePrivacyMode(ClientAppId appId, string? privacyMode)
    {
        // Only AnonymizeAtTransmission and Disabled pass this check; rejected values are logged at
        // info level and ignored.
        if (privacyMode is null || IsValidPrivacyMode(privacyMode) == false)
        {
            _log?.Info("Invalid privacy mode received: " + privacyMode);
            return;
        }

        // A null current value, meaning a registry read failure, never equals the new int, so the
        // write is still attempted.
        var currentPrivacyMode = GetCurrentPrivacyMode();
        var privacyModeValue = GetPrivacyModeValue(privacyMode!);

        // For example, stored 1 and incoming "anonymizeattransmission" map to 1 == 1, so nothing
        // is written or pushed.
        if (currentPrivacyMode == privacyModeValue)
        {
            _log?.Trace("Privacy mode is unchanged: " + privacyMode);
            return;
        }

        _log?.Info("Privacy mode has changed: " + privacyMode);

        try
        {
            var hklm = Microsoft.Win32.Registry.LocalMachine;
            // CreateSubKey opens the key or creates it if absent; failures are caught below and
            // logged as warnings.
            using var cfgHive = hklm.CreateSubKey(OrchestratorConfigKey, writable: true);
            cfgHive?.SetValue(PrivacyModeKey, privacyModeValue, RegistryValueKind.DWord);

            // Value 1 maps to AnonymizeAtTransmission, and any other value that reaches here (only
            // 0 after validation) maps to Disabled.
            UpdateTransmissionPrivacyMode(privacyModeValue == 1
                ? TransmissionPrivacyMode.AnonymizeAtTransmission
                : TransmissionPrivacyMode.Disabled);
            _log?.Info($"Privacy mode updated successfully in registry: {privacyModeValue}");
        }
        catch (Exception ex)
        {
            _log?.Warning("Error occurred while saving privacy mode in registry: " + ex.Message);
        }
    }

    /// <summary>
    /// Runs the async push on the thread pool and blocks the caller until it finishes. A missing
    /// manager or a failed push is logged at trace level and swallowed, so the registry write
    /// stands either way.
    /// </summary>
    private void UpdateTransmissionPrivacyMode(TransmissionPrivacyMode privacyMode)
    {
        Task.Run(async () =>
         {
             if (_transmissionManager == null)
             {
                 return;
             }
             try
             {
                 await _transmissionManager.SetTransmissionPrivacyModeAsync(privacyMode, CancellationToken.None)
                                                        .ConfigureAwait(false);

                 _log?.Trace($"Privacy Mode updated for Transmission : {privacyMode}");
             }
             catch (Exception ex)
             {
                 _log?.Trace("Exception while trying to find plugin for Transmission Configuration : " + ex.Message);
             }
         }).Wait();
    }

    /// <summary>
    /// A missing key, or a value that is not an int, reads as 0 (Disabled). A registry exception is
    /// logged and gives null.
    /// </summary>
    private int? GetCurrentPrivacyMode()
    {
        int defaultValue = 0;
        try
        {
            var hklm = Microsoft.Win32.Registry.LocalMachine;
            using var key = hklm.OpenSubKey(OrchestratorConfigKey, writable: true);
            var privacyModeValue = key?.GetValue(PrivacyModeKey) as int?;
            return privacyModeValue is not null ? privacyModeValue : defaultValue;
        }
        catch (Exception ex)
        {
            _log?.Warning("Error occurred while reading privacy mode from registry: " + ex.Message);
        }

        return null; // to indicate Registry issue.
    }

    /// <summary>
    /// Returns null for null or whitespace input, true for the two accepted names, and false for
    /// any other text.
    /// </summary>
    private static bool? IsValidPrivacyMode(string? privacyMode)
    {
        return !string.IsNullOrWhiteSpace(privacyMode) ? (privacyMode.Equals(PrivacyModeAnonymizeAtTransmission, StringComparison.OrdinalIgnoreCase) || privacyMode.Equals(PrivacyModeDisabled, StringComparison.OrdinalIgnoreCase)) : null;
    }

    /// <summary>
    /// Case-insensitive mapping to the integers written to the registry; unknown text throws
    /// ArgumentException.
    /// </summary>
    private static int GetPrivacyModeValue(string privacyMode)
    {
        const int privacyModeDisabledValue = 0;
        const int privacyModeAnonymizeAtTransmissionValue = 1;
        const int privacyModeAnonymizeAtCollectionValue = 2;

        return privacyMode switch
        {
            _ when string.Equals(privacyMode, PrivacyModeAnonymizeAtTransmission, StringComparison.OrdinalIgnoreCase) => privacyModeAnonymizeAtTransmissionValue,
            _ when string.Equals(privacyMode, PrivacyModeDisabled, StringComparison.OrdinalIgnoreCase) => privacyModeDisabledValue,
            _ when string.Equals(privacyMode, PrivacyModeAnonymizeAtCollection, StringComparison.OrdinalIgnoreCase) => privacyModeAnonymizeAtCollectionValue,
            _ => throw new ArgumentException("Invalid value", nameof(privacyMode))
        };
    }
    #region IDisposable

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// The first call with disposing true unsubscribes from consent changes and marks the instance
    /// disposed. Later calls return early, and a call with disposing false changes nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed)
        {
            return;
        }
        if (!disposing)
        {
            return;
        }

        _telemetryConsent.TelemetryConsentChanged -= TelemetryConsentChanged;

        IsDisposed = true;
    }

    /// <summary>
    /// Runs the managed cleanup and suppresses finalization, following the standard dispose
    /// pattern.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion IDisposable
}
