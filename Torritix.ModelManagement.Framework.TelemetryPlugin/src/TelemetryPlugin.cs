/*
 * Reports telemetry through an instrumentation SDK plugin found through the agent's plugin
 * manager: model-inference events on request, a heartbeat, and a Settings event that lists
 * Torritix model entries read from the Windows Uninstall registry. The first heartbeat is
 * triggered by the SDK's availability event. Once it is sent, the EventScheduler gets a recurring
 * seven-day heartbeat and a one-time Settings event a day later, and its EventExpired handler
 * routes both back into the send methods. Every send path first calls IsReadyHelperAsync, which
 * needs the cached DTM status to be Available and then initializes the SDK once, guarded by a
 * semaphore. Separately, a background loop and a registry watcher rediscover models and log
 * installs and uninstalls against the previous pass, and one shared CancellationTokenSource,
 * cancelled in OnStopPlugin, ends all background work.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.TelemetryPlugin.JsonEvents;
using Torritix.ModelManagement.Framework.TelemetryPlugin.Utilities;
using Torritix.ModelManagement.Framework.Utilities;
using Torritix.ModelManagement.Framework.Utilities.Interface;
using Torritix.ModelManagement.Framework.Utilities.Repository;
using Torritix.ModelManagement.Framework.Utilities.Telemetry;
using Torritix.TechHub.Client.Instrumentation;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Microsoft.Win32;
using System.Linq;
using TechHubDatatypes = Torritix.TechHub.Datatypes;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin;

/// <summary>
/// The GUID, name, version and description here repeat those in _agentPluginInfo, so a change to
/// one must be made to the other.
/// </summary>
[Plugin("{A945E323-7417-4AFF-8E13-E70651294FD7}", "TelemetryPlugin", Version = "1.0.0.0", Description = "Telemetry Plugin for Torritix Model Management Framework.")]
[PluginRequires(Id = "{8b6c68f2-2ea7-4081-9747-6f58b486cd52}", Version = "1.0.0.0", AllowDynamicResolving = false)]
public class TelemetryPlugin: ITelemetryPlugin
{
    /// <summary>
    /// Passed to InitializeAsync; its ToString text is also searched for in exception messages to
    /// recognize a client that is already registered.
    /// </summary>
    private readonly ClientAppId AntaresClientAppId = new ClientAppId("{0f810edf-78d1-4df1-acb5-27437c8e41f1}");
    /// <summary>
    /// Initial and maximum count of 1, so only one caller at a time runs the SDK initialization;
    /// disposed in OnStopPlugin.
    /// </summary>
    private readonly SemaphoreSlim _sdkInitializedAccess = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Set when initialization succeeds or the client proves already registered; nothing in this
    /// class resets it, so initialization runs at most once per instance.
    /// </summary>
    private bool _sdkInitialized;
    /// <summary>
    /// Wait between passes of the model monitoring loop started in OnStartPlugin.
    /// </summary>
    private readonly TimeSpan _modelMonitoringInterval = TimeSpan.FromHours(24);
    /// <summary>
    /// Models found by the previous monitoring pass, keyed by ModelInfo.Key; each successful pass
    /// replaces the whole dictionary rather than merging into it.
    /// </summary>
    private Dictionary<string, ModelInfo> _knownModels = new Dictionary<string, ModelInfo>();
    /// <summary>
    /// Lower bound for the version accepted by OnModelInferenceAsync.
    /// </summary>
    private readonly Version VersionZero = new Version(0, 0, 0, 0);
    /// <summary>
    /// Its EventExpired handler is attached in OnStartPlugin and detached, with the scheduler
    /// disposed, in OnStopPlugin.
    /// </summary>
    private EventScheduler? scheduler;

    /// <summary>
    /// Supplies the first service start time and OOBE time written into Settings events and
    /// heartbeats.
    /// </summary>
    private readonly TelemetryUtility _telemetryUtility;
    /// <summary>
    /// Stays null until OnStartPlugin, which is why OnStopPlugin uses null-conditional calls on it.
    /// </summary>
    private RegistryWatcher? _registryWatcher;

    private readonly ILog _log;
    private readonly IAgent _agent;
    private readonly DebugEx _debugEx;
    /// <summary>
    /// Specifies the readiness state of the DTM on the client system.
    /// </summary>
    private DtpStatus _dtmStatus;
    /// <summary>
    /// Gets an instance of the ICustomSoftwareTelemetrySdk to emit an event (e.g., Heart Beat, General, Model Monitoring...)
    /// </summary>
    private IInstrumentationClientSdk? InstrumentationClientSdk { get; set; }
    /// <summary>
    /// The same object as InstrumentationClientSdk, seen through the custom telemetry interface, so
    /// it is null whenever that property is.
    /// </summary>
    private ICustomSoftwareTelemetrySdk? CustomSoftwareTelemetrySdk => InstrumentationClientSdk;

    /// <summary>
    /// Returned as is by GetAgentPluginInfo.
    /// </summary>
    private readonly AgentPluginInfo _agentPluginInfo = new AgentPluginInfo
    {
        PluginGuid = System.Guid.Parse("{A945E323-7417-4AFF-8E13-E70651294FD7}"),
        PluginVersion = "1.0.0.0",
        PluginName = "TelemetryPlugin",
        PluginDescription = "Telemetry Plugin for Torritix Model Management Framework.",
        PluginEnabled = true
    };
    /// <summary>
    /// Linked into every caller-supplied token and passed to every background task; cancelling it
    /// in OnStopPlugin stops pending delays, waits and emissions.
    /// </summary>
    private CancellationTokenSource _cts = new CancellationTokenSource();
    /// <summary>
    /// Errors waiting to be sent; heartbeats drain it and attach the entries, and push them back if
    /// emission fails.
    /// </summary>
    private IErrorDataRepository errorDataRepository;

    /// <summary>
    /// Resolves the SDK synchronously and throws InvalidOperationException if it is missing, so the
    /// plugin cannot be built without it. The availability subscription starts here so _dtmStatus
    /// is cached before OnStartPlugin runs.
    /// </summary>
    public TelemetryPlugin(IAgent agent)
    {
        _agent = agent;
        _log = _agent.CreateLogger("Telemetry", typeof(TelemetryPlugin));
        _debugEx = new DebugEx(_log);
        _telemetryUtility = new TelemetryUtility(_log);
        errorDataRepository = new ErrorDataJsonRepository(_log);

        // The agent is used through its plugin-manager view to look up the SDK plugin by type.
        IPluginManagerExposer pluginManagerExposer = _agent;
        IPluginManager pluginManager = pluginManagerExposer.PluginManager;
        IInstrumentationClientSdk? instrumentationClientSdk = pluginManager.FindPluginByType<IInstrumentationClientSdk>();
        InstrumentationClientSdk = instrumentationClientSdk ?? throw new InvalidOperationException("The InstrumentationClientSdk plugin cannot be resolved");

        // Subscribe to make sure that we can reinitialize the SDK if the dtm service is restarted
        InstrumentationClientSdk.DtpAvailabilityChanged += InstrumentationClientSdk_AvailabilityChanged;

        // Only created here; its expirations are acted on after OnStartPlugin attaches
        // SchedulerOnEventExpired.
        scheduler = new EventScheduler(_log);
    }

    /// <summary>
    /// Maps scheduler event ids to sends: "HeartBeat" runs a recurring heartbeat (isFirstHeartBeat
    /// false, which also sends Settings), "Settings" runs the one-time first Settings event, and
    /// any other id is ignored. Both tasks are not awaited; each catches and logs its own
    /// exceptions.
    /// </summary>
    private void SchedulerOnEventExpired(object? sender, string eventId)
    {
        switch (eventId)
        {
            case "HeartBeat":
                _ = SendScheduledHeartbeatAsync(_cts.Token);
                break;
            case "Settings":
                _ = SendFirstSettingsEventAsync(_cts.Token);
                break;
            default:
                break;
        }
    }

    #region IFrameworkPlugin
    /// <inheritdoc />
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return _agentPluginInfo;
    }

    /// <summary>
    /// The first service start time is written only when none is stored, so later starts keep the
    /// value from the first run.
    /// </summary>
    public void OnStartPlugin()
    {
        // Store first service start time at first run
        if (!_telemetryUtility.GetFirstServiceStartTime().HasValue)
            _telemetryUtility.SetFirstServiceStartTime();

        using (_debugEx.TraceEntryAndExit($"{nameof(TelemetryPlugin)}.{nameof(OnStartPlugin)}"))
        {
            // Start monitoring installed models
            _registryWatcher = new RegistryWatcher(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
            // The handler is attached before Start so a change reported right after starting is
            // not missed.
            _registryWatcher.Changed += OnRegistryChanged;
            _registryWatcher.Start();

            // Start model monitoring task
            _ = Task.Run(async () =>
            {
                // Wait for SDK to initialize
                await Task.Delay(TimeSpan.FromSeconds(30), _cts.Token).ConfigureAwait(false);

                // A failing pass is logged and the loop goes on; cancellation during either delay
                // throws OperationCanceledException, which ends the task because both delays sit
                // outside the try.
                while (!_cts.Token.IsCancellationRequested)
                {
                    try
                    {
                        await MonitorInstalledModelsAsync(_cts.Token).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex, "Error in MonitorInstalledModelsAsync");
                    }

                    await Task.Delay(_modelMonitoringInterval, _cts.Token).ConfigureAwait(false);
                }
            }, _cts.Token);

            // Attached after the watcher and loop are running, so expired heartbeat and Settings
            // events start being handled from this point.
            if (scheduler != null)
                scheduler.EventExpired += SchedulerOnEventExpired;
        }
    }

    /// <summary>
    /// Each change notification starts its own task that waits 5 seconds before rediscovering,
    /// giving an installer time to finish writing its keys; a burst of changes runs one pass per
    /// notification.
    /// </summary>
    private void OnRegistryChanged(object? sender, EventArgs e)
    {
        _ = Task.Run(async () =>
        {
            try
            {
                await Task.Delay(TimeSpan.FromSeconds(5), _cts.Token).ConfigureAwait(false);
                await MonitorInstalledModelsAsync(_cts.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Error processing registry change");
            }
        }, _cts.Token);
    }

    /// <summary>
    /// The watcher is stopped first so no new passes are queued, then both event handlers are
    /// detached and the scheduler disposed; cancelling the shared source last ends the delays in
    /// tasks that are still running.
    /// </summary>
    public void OnStopPlugin()
    {
        using (_debugEx.TraceEntryAndExit())
        {
            // Stop and dispose registry watcher
            _registryWatcher?.Stop();
            _registryWatcher?.Dispose();

            if (InstrumentationClientSdk != null)
                InstrumentationClientSdk.DtpAvailabilityChanged -= InstrumentationClientSdk_AvailabilityChanged;

            if (scheduler != null)
            {
                scheduler.EventExpired -= SchedulerOnEventExpired;
                scheduler.Dispose();
            }

            // Initiate a shut down by calling Cancel on our dedicated CTS.
            _cts.Cancel();
            _cts.Dispose();
            _sdkInitializedAccess.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Every status change is cached for SdkPluginAvailable. The persistent flag is set only after
    /// a first heartbeat is actually sent, so each Available notification before that success tries
    /// again.
    /// </summary>
    private void InstrumentationClientSdk_AvailabilityChanged(object? sender, DtpAvailabilityEventArgs e)
    {
        _debugEx.TraceEntryAndExit($"{nameof(TelemetryPlugin)}.{nameof(InstrumentationClientSdk_AvailabilityChanged)}(... {e.Status})");
        // Cache the status for future queries
        _dtmStatus = e.Status;

        // Only send this if we haven't acknowledged the first one and the SDK is available.
        // This service may not be active when the application is opened, but is active when the service is.
        if (!PersistentSetting.IsFirstHeartbeatSent && SdkPluginAvailable)
        {
            _ = SendScheduledHeartbeatAsync(_cts.Token, true);
        }
    }

    /// <summary>
    /// Indicates whether the Antares SDK is available per the most recent query of the dtm service.
    /// </summary>
    private bool SdkPluginAvailable => (_dtmStatus == DtpStatus.Available);

    /// <summary>
    /// Returns true only when the SDK is resolved, the cached status is Available, and
    /// initialization has succeeded or the client was already registered. It uses a check, lock,
    /// check pattern, so concurrent callers wait for the first one instead of initializing twice.
    /// </summary>
    private async Task<bool> EnsureSdkInitializationAsync(CancellationToken ct)
    {
        using var _ = _debugEx.TraceEntryAndExit($"{nameof(TelemetryPlugin)}.{nameof(EnsureSdkInitializationAsync)}");

        // Lazy initialize InstrumentationClientSdk if not available
        if (InstrumentationClientSdk == null)
        {
            // Path taken only when the property is null; the constructor normally sets it, and the
            // subscription below makes this path match what the constructor does.
            IPluginManagerExposer exposer = _agent;
            IPluginManager pluginManager = exposer.PluginManager;

            IInstrumentationClientSdk? instrumentationClientSdk = await pluginManager.FindPluginByTypeAsync<IInstrumentationClientSdk>().ConfigureAwait(false);

            if (instrumentationClientSdk == null)
            {
                _log.Error("Failed to resolve InstrumentationClientSdk plugin");
                return false;
            }

            InstrumentationClientSdk = instrumentationClientSdk;
            InstrumentationClientSdk.DtpAvailabilityChanged += InstrumentationClientSdk_AvailabilityChanged;
        }

        // A status other than Available returns false before any initialization, so no init call
        // is made while the DTM is not ready.
        if (!SdkPluginAvailable)
        {
            _log.Warning($"SDK plugin not available");
            return false;
        }

        // Fast path that skips the semaphore once initialization is done.
        if (_sdkInitialized)
            return true;

        // Ensure thread-safe initialization.
        using var sdkInitializedAccess = await _sdkInitializedAccess.EnterAsync(ct).ConfigureAwait(false);

        // Checked again after acquiring: another caller may have finished initialization while
        // this one waited. Cancellation while waiting is outside the try and propagates to the
        // caller.
        if (_sdkInitialized)
            return true;

        try
        {
            // The 5-second delay after this call runs inside the try, so cancellation during it
            // falls into the general catch and returns false with _sdkInitialized still unset.
            await InstrumentationClientSdk.InitializeAsync(AntaresClientAppId, ct).ConfigureAwait(false);

            // Initial delay to allow SDK status to be fully initialized.
            // Note: Do this after subscribing to event updates or we might miss one.
            await Task.Delay(TimeSpan.FromSeconds(5), ct).ConfigureAwait(false);

            _sdkInitialized = true;
            _log.Trace($"Instrumentation Client SDK was successfully initialized.");
            return true;
        }
        catch (Exception ex) when (ex.Message.Contains("ClientAlreadyRegisteredException") ||
                          ex.Message.Contains(AntaresClientAppId.ToString()))
        {
            // An exception whose message names ClientAlreadyRegisteredException or contains the
            // app id counts as success after a 2-second pause.
            _log.Info($"Instrumentation Client SDK already registered with ID {AntaresClientAppId}. Continuing...");

            // Even though registration fails, we can still use the SDK for sending events
            await Task.Delay(TimeSpan.FromSeconds(2), ct).ConfigureAwait(false);

            _sdkInitialized = true;
            return true;
        }
        catch (Exception)
        {
            // The exception is not logged, and _sdkInitialized stays false, so the next caller
            // tries the whole initialization again.
            _log.Error($"Failed to initialize the Instrumentation Client SDK. The Telemetry plugin will not be available.");
            return false;
        }
    }

    /// <summary>
    /// Compares a fresh discovery with _knownModels by key and logs the difference. For example,
    /// with known {A, B} and discovered {B, C}, C is logged as new, A as uninstalled, and the known
    /// set becomes {B, C}. When discovery returns an empty list because the SDK or service tag is
    /// unavailable, every known model is logged as uninstalled.
    /// </summary>
    private async Task MonitorInstalledModelsAsync(CancellationToken ct)
    {
        try
        {
            List<ModelInfo> discoveredModels = await DiscoverInstalledModelsAsync(ct).ConfigureAwait(false);

            // Duplicate keys make ToDictionary throw; the catch below logs it and _knownModels
            // keeps its previous contents.
            Dictionary<string, ModelInfo> currentModelDict = discoveredModels.ToDictionary(m => m.Key);

            // Find new installations
            foreach (ModelInfo model in discoveredModels)
            {
                if (!_knownModels.ContainsKey(model.Key))
                    _log.Info($"New model installation detected: {model.ModelName} v{model.Version}");
            }

            // Find uninstalled models
            foreach (KeyValuePair<string, ModelInfo> knownModel in _knownModels)
            {
                if (!currentModelDict.ContainsKey(knownModel.Key))
                    _log.Info($"Model uninstallation detected: {knownModel.Value.ModelName} v{knownModel.Value.Version}");
            }

            // Update known models
            _knownModels = currentModelDict;
        }
        catch (Exception ex)
        {
            _log.Warning(ex, "Failed during model monitoring");
        }
    }
    /// <summary>
    /// Sends the first Settings event 24 hours after the Heartbeat
    /// </summary>
    private async Task SendFirstSettingsEventAsync(CancellationToken ct)
    {
        try
        {
            _log.Info("Sending first Settings event (24 hours after first Heartbeat)");

            List<ModelInfo> discoveredModels = await DiscoverInstalledModelsAsync(ct).ConfigureAwait(false);
            await SendSettingsEventAsync(discoveredModels, ct).ConfigureAwait(false);

            // Called only from the scheduler's "Settings" expiry, after the scheduler was created
            // in the constructor.
            scheduler!.RecordTelemetryEvent("Settings");

            _log.Info("First Settings event sent successfully");
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Failed to send first Settings event");
        }
    }

    /// <summary>
    /// An empty model list still produces an event, with an empty ModelSettings array. Failures are
    /// logged only at Trace level and never reach the caller.
    /// </summary>
    private async Task SendSettingsEventAsync(List<ModelInfo> models, CancellationToken ct)
    {
        try
        {
            if (!await IsReadyHelperAsync(ct).ConfigureAwait(false))
            {
                return;
            }

            var settingsEvent = new SettingsEvent
            {
                EventInfo = new EventInfo
                {
                    Name = "Settings",
                    TelemetryVersion = "1.1",
                    OobeTime = _telemetryUtility.GetOobeTimeForTelemetry(),
                    FirstServiceStartTime = _telemetryUtility.GetFirstServiceStartTime()?.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                },
                Data = new SettingsEventData
                {
                    Version = "1.0.0.0",
                    ModelSettings = [.. models.Select(d => new ModelSetting
                    {
                        Model = d.ModelName,
                        Version = d.Version,
                        InstallDate = d.InstallDate
                    })]
                }
            };

            // The typed event carries the SettingsEvent object as its payload and no metadata.
            var telemetryEvent = new CustomSoftwareTelemetryEvent<SettingsEvent>(
                eventType: "Settings",
                eventId: "{AE2D4B63-53B9-4804-947F-508E90F2C2E0}",
                eventTimestamp: DateTimeOffset.Now,
                eventSeverity: CustomSoftwareTelemetryEventSeverity.Info,
                eventData: settingsEvent,
                eventMetadata: null,
                componentName: "Antares");

            await CustomSoftwareTelemetrySdk!.EmitCustomSoftwareTelemetryEventAsync(telemetryEvent, ct).ConfigureAwait(false);
            _log.Trace("Successfully emitted Settings event");
        }
        catch (Exception ex)
        {
            _log.Trace(ex, $"Failed to emit Settings event: {ex.Message}");
        }
    }

    /// <summary>
    /// Needs an initialized SDK and a service tag, and returns an empty list without either. It
    /// then scans both the 64-bit and WOW6432Node Uninstall keys. Errors are contained per level: a
    /// bad subkey skips only that entry, and a bad path skips only that path.
    /// </summary>
    private async Task<List<ModelInfo>> DiscoverInstalledModelsAsync(CancellationToken ct)
    {
        if (!await EnsureSdkInitializationAsync(ct).ConfigureAwait(false))
        {
            _log.Warning($"SDK failed to initialize — skipping registry discovery");
            return [];
        }

        List<ModelInfo> models = new();
        string? serviceTag = null;

        try
        {
            // Enumeration stops at the first item whose ServiceTag is not null; an empty tag also
            // stops it but is rejected just below.
            await foreach (var systemInfo in InstrumentationClientSdk!.CollectDatatypeAsync<TechHubDatatypes.SystemInformation>(ItemId.All, ct).ConfigureAwait(false))
            {
                if (systemInfo.Value?.ServiceTag != null)
                {
                    serviceTag = systemInfo.Value.ServiceTag;
                    _log.Trace($"Retrieved ServiceTag: {serviceTag}");
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Failed to retrieve ServiceTag from SystemInformation");
            return models;
        }

        if (string.IsNullOrEmpty(serviceTag))
        {
            _log.Error($"ServiceTag is null or empty");
            return models;
        }

        // Check via Windows Uninstall registry
        try
        {
            // Reading both views finds 32-bit installers that register under WOW6432Node as well
            // as native ones.
            string[] uninstallPaths = {
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
                @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
            };

            foreach (string uninstallPath in uninstallPaths)
            {
                try
                {
                    using var uninstallKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(uninstallPath);
                    if (uninstallKey == null) continue;

                    foreach (string subKeyName in uninstallKey.GetSubKeyNames())
                    {
                        try
                        {
                            using var subKey = uninstallKey.OpenSubKey(subKeyName);
                            if (subKey == null) continue;

                            string? displayName = subKey.GetValue("DisplayName")?.ToString();
                            if (string.IsNullOrEmpty(displayName)) continue;

                            string? publisher = subKey.GetValue("Publisher")?.ToString();
                            // Both checks ignore case. The entry counts only when the publisher
                            // contains "Torritix" and the display name contains "Model". A missing
                            // publisher compares as empty, so it never matches.
                            if ((publisher ?? "").Contains("Torritix", StringComparison.OrdinalIgnoreCase) &&
                                displayName.Contains("Model", StringComparison.OrdinalIgnoreCase))
                            {
                                // Model-related entry found
                                string? displayVersion = subKey.GetValue("DisplayVersion")?.ToString() ?? "Unknown";
                                // An eight-digit value in yyyyMMdd form parses to that day with an
                                // unspecified kind. A missing, differently sized or unparsable
                                // value leaves the install date at the current UTC time.
                                string? installDateStr = subKey.GetValue("InstallDate")?.ToString();
                                string? installLocation = subKey.GetValue("InstallLocation")?.ToString();

                                // Parse install date (format: YYYYMMDD)
                                DateTime installDate = DateTime.UtcNow;
                                if (!string.IsNullOrEmpty(installDateStr) && installDateStr.Length == 8)
                                {
                                    if (DateTime.TryParseExact(installDateStr, "yyyyMMdd",
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        System.Globalization.DateTimeStyles.None,
                                        out DateTime parsed))
                                    {
                                        installDate = parsed;
                                    }
                                }

                                // The key includes the subkey name, so two entries with the same
                                // name and version under different subkeys stay distinct in the
                                // monitoring diff.
                                var modelInfo = new ModelInfo
                                {
                                    ModelName = displayName,
                                    Version = displayVersion,
                                    InstallDate = installDate,
                                    SystemTag = serviceTag,
                                    Key = $"{displayName}_{displayVersion}_{subKeyName}"
                                };

                                models.Add(modelInfo);
                                _log.Trace($"Found installed model: {displayName} v{displayVersion} installed on {installDate:yyyy-MM-dd}");
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Trace(ex, $"Failed to read registry key: {subKeyName}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Trace(ex, $"Failed to read uninstall registry path: {uninstallPath}");
                }
            }
        }
        catch (Exception ex)
        {
            _log.Warning(ex, "Failed to discover models from uninstall registry");
        }

        return models;
    }

    /// <summary>
    /// Either the plugin shutting down or the caller's token cancels the check; the linked source
    /// is disposed once the await completes.
    /// </summary>
    public async ValueTask<bool> IsReadyAsync(CancellationToken cancellationToken)
    {
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, cancellationToken);

        return await IsReadyHelperAsync(cts.Token).ConfigureAwait(false);
    }

    /// <summary>
    /// Reading the cached status first skips the initialization attempt when the DTM is not
    /// Available.
    /// </summary>
    private async ValueTask<bool> IsReadyHelperAsync(CancellationToken ct)
    {
        var isReady = SdkPluginAvailable;

        if (isReady)
            isReady = await EnsureSdkInitializationAsync(ct).ConfigureAwait(false);

        return isReady;
    }

    /// <summary>
    /// Throws for a null, empty or whitespace name. The version check uses Version comparison, so
    /// 0.0 is rejected: its undefined build and revision (-1) sort below 0.0.0.0. A version such as
    /// 1.0 passes because its major number decides.
    /// </summary>
    public async Task OnModelInferenceAsync(string modelName, Version modelVersion, CancellationToken cancellationToken)
    {
        using var _ = _debugEx.TraceEntryAndExit($"{nameof(TelemetryPlugin)}.{nameof(OnModelInferenceAsync)}");

        ArgumentException.ThrowIfNullOrWhiteSpace(modelName);
        ArgumentOutOfRangeException.ThrowIfLessThan(modelVersion, VersionZero);

        // Sent as event metadata rather than as a typed payload.
        var eventMetadata = new Dictionary<string, string>
        {
            ["ModelName"] = modelName,
            ["Version"] = modelVersion.ToString()
        };

        await OnTelemetryEventAsync("Model Inference", "{E498776C-4C8B-4AC2-B118-122E0F0992D8}", eventMetadata, cancellationToken).ConfigureAwait(false);
    }

    #region MyRegion
    /// <summary>
    /// Returns without emitting when the SDK is not ready. Emission errors are logged only at Trace
    /// level, so callers such as OnModelInferenceAsync never see a failure.
    /// </summary>
    private async Task OnTelemetryEventAsync(string eventType, string eventId, Dictionary<string, string>? eventMetadata, CancellationToken cancellationToken)
    {
        using var _ = _debugEx.TraceEntryAndExit($"{nameof(TelemetryPlugin)}.{nameof(OnTelemetryEventAsync)}");

        using var cts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, cancellationToken);
        var ct = cts.Token;

        try
        {
            if (!await IsReadyHelperAsync(ct).ConfigureAwait(false) || InstrumentationClientSdk == null)
            {
                return;
            }

            var telemetryEvent = CreateTelemetryEvent(eventType, eventId, eventMetadata);
            await CustomSoftwareTelemetrySdk!.EmitCustomSoftwareTelemetryEventAsync(telemetryEvent, ct).ConfigureAwait(false);
            _log.Trace(String.Format("Successful emission of the \"{0}\" Custom Software Telemetry Event", eventType));
        }
        catch (Exception ex)
        {
            _log.Trace(ex, $"Exception while emitting Telemetry Event \"{eventType}\" (\"{eventId}\"): {ex.Message}");
        }
    }

    /// <summary>
    /// The timestamp is local time with its offset. Severity is always Info and the component name
    /// is fixed.
    /// </summary>
    private static CustomSoftwareTelemetryEvent CreateTelemetryEvent(string eventType, string eventId, IDictionary<string, string>? eventMetadata)
    {
        return new CustomSoftwareTelemetryEvent(eventType: eventType,
                                                eventId: eventId,
                                       eventTimestamp: DateTimeOffset.Now,
                                                  eventSeverity: CustomSoftwareTelemetryEventSeverity.Info,         // Internals of the sdk (Instrumentation sdk)
                                              eventMetadata: eventMetadata,
                                          componentName: "Antares");
    }
    #endregion

    /// <summary>
    /// Sends scheduled Heartbeat
    /// First occurs when the SDK becomes available
    /// Recurs every 7 days after the first Heartbeat
    /// </summary>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    /// <param name="isFirstHeartBeat"><see cref="bool"/> flag passed from availability changed</param>
    private async Task SendScheduledHeartbeatAsync(CancellationToken cancellationToken, bool isFirstHeartBeat = false)
    {
        // The heartbeat is built before the readiness check, but errors are drained only after it.
        // If emission fails, the flag is not set and nothing is scheduled; the outer catch logs
        // the failure.
        try
        {
            // Links the caller's token with the plugin's shutdown token.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, cancellationToken);
            var ct = cts.Token;

            _log.Info($"SendScheduledHeartbeatAsync Sending heartbeat, isFirstHeartBeat: {isFirstHeartBeat}.");

            // Create the heartbeat event with all telemetry data
            TelemetryJSONEvent heartBeatEvent = HeartBeat.CreateHeartBeatEvent(_telemetryUtility);

            // Queued errors are read and flushed only once the SDK is ready, so a heartbeat that
            // cannot be sent leaves them queued for the next one.
            if (!await IsReadyHelperAsync(ct).ConfigureAwait(false) || InstrumentationClientSdk == null)
            {
                return;
            }

            // Copied into a list that this method owns, so the same entries can be pushed back if
            // emission fails.
            List<ErrorData> errorDataList = new List<ErrorData>(this.errorDataRepository.GetErrorDataAndFlushAll(null, 10));
            _log.Info($"SendScheduledHeartbeatAsync padding error count: {errorDataList.Count}.");

            foreach (ErrorData error in errorDataList)
            {
                heartBeatEvent.Data?.Errors.Add(error);
            }

            var telemetryEvent = new CustomSoftwareTelemetryEvent<TelemetryJSONEvent>(
                eventType: "Heart Beat",
                eventId: "{5C0CE490-579A-45BC-8498-423DC009498D}",
                eventTimestamp: DateTimeOffset.Now,
                eventSeverity: CustomSoftwareTelemetryEventSeverity.Info,
                eventData: heartBeatEvent,
                eventMetadata: null,
                componentName: "Antares");

            try
            {
                // The rethrow skips the flag and the scheduling below, so a failed first heartbeat
                // is tried again on the next Available notification.
                await CustomSoftwareTelemetrySdk!.EmitCustomSoftwareTelemetryEventAsync(telemetryEvent, ct).ConfigureAwait(false);
            }
            catch
            {
                // The flushed errors are queued again, so the next heartbeat sends them.
                errorDataList.ForEach(error => errorDataRepository.PushErrorData("TelemetryPlugin", error));
                throw;
            }
            _log.Trace(String.Format("Successful emission of the \"{0}\" Custom Software Telemetry Event", "Heart Beat"));

            // The first heartbeat does not send Settings right away; the scheduler sends it once,
            // a day later, through SchedulerOnEventExpired.
            if (isFirstHeartBeat)
            {
                _log.Info($"SendScheduledHeartbeatAsync firstHeart sent, update flag and schedule heartbeat event.");

                // Set flag to indicate the first heartbeat was sent.
                PersistentSetting.IsFirstHeartbeatSent = true;

                // Schedule a recurring Heartbeat
                ScheduleHeartbeat();
                scheduler!.RecordTelemetryEvent("HeartBeat");

                _log.Info($"SendScheduledHeartbeatAsync Heartbeat event scheduled.");

                // Schedule the first Settings event 24 hours from now
                scheduler.ScheduleEvent("Settings", TimeSpan.FromDays(1), recurring: false);
                _log.Info("First Settings event scheduled for 24 hours from now.");
            }
            else
            {
                // Include Settings already with recurring Heartbeat
                scheduler!.RecordTelemetryEvent("HeartBeat");

                // Each recurring heartbeat also sends a Settings event built from a fresh registry
                // discovery.
                _log.Info($"Sending Settings event with recurring Heartbeat.");
                List<ModelInfo> discoveredModels = await DiscoverInstalledModelsAsync(ct).ConfigureAwait(false);
                await SendSettingsEventAsync(discoveredModels, ct).ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            _log.Trace(ex, $"Exception while emitting Telemetry Event \"Heart Beat\" (\"{{5C0CE490-579A-45BC-8498-423DC009498D}}\"): {ex.Message}");
        }

    }

    // Schedule the Heartbeat event
    private void ScheduleHeartbeat()
    {
        // The persistent flag keeps the seven-day recurrence from being registered twice, even if
        // the first-heartbeat path runs again.
        if (PersistentSetting.IsHeartbeatScheduled)
            return;

        // Its expiry reaches SchedulerOnEventExpired as "HeartBeat", which calls
        // SendScheduledHeartbeatAsync with isFirstHeartBeat false.
        scheduler!.ScheduleEvent("HeartBeat", TimeSpan.FromDays(7), recurring: true);
        PersistentSetting.IsHeartbeatScheduled = true;

        _log.Debug("Heartbeat scheduled for every 7 days from now.");
    }
}
