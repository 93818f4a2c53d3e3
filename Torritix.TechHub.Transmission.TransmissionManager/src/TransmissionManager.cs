/*
 * Queues telemetry data units into time buckets, hands them to pluggable transmitters, and reports
 * each unit's state to the client apps that asked for it. TransmitDataAsync audits the unit,
 * checks consent and optionally anonymizes it, then places it in the scheduled queue and persists
 * it through the data manager. When the queue raises an item as due, OnQueueItemAvailableAsync
 * routes it through TransmitAsync to TryTransmitAsync. That method retries at once, requeues with
 * a growing requeue count, or finishes and removes the unit. State changes flow through
 * NotifyClientAsync to observers, or into storage for later replay. Public calls first wait for
 * the readiness conditions, one of which runs InitializeAsync.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using ConcurrentCollections;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Common;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.DTM.PrivacyPlugin.Interfaces;
using Google.Protobuf;
using Microsoft.VisualStudio.Threading;
using Microsoft.Win32;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using NGA.Manager.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Transmission
{
    [DtpPlugin("{f92f513c-78cd-46ca-88a3-8dca12e24ae0}", "Transmission Manager Plugin", "Transmits DTP data")]
    [DtpPublisher]
    [PluginRequires(Id = "{d0187e3d-e664-4626-8dac-795fdbba9852}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
    [PluginRequires(Id = "{a7036587-de7b-46a5-a946-647c1916408d}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [PluginRequires(Id = "{5B615E53-F9E3-4357-B08B-3A68CFC705B2}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [DependencyKnownTypes(new[] { typeof(ICollectionManager), typeof(IDataManager), typeof(ITelemetryConsent), typeof(IConfigurationRequestHandler), typeof(ITelemetryAuditFlagsProvider) })]
    [PublishedInterface(typeof(ITransmissionManager))]
    public class TransmissionManager : DebugExProperty, ITransmissionManager
    {
        // Holds the key names that the RetryLater helper inside TryTransmitAsync reads from, and
        // writes into, a data unit's CustomPayloadMetadata, so the requeue count travels with the
        // unit itself.
        private readonly struct CustomPayloadMetadataKeys
        {
            // The requeue count is used to track the number of times a data unit has been requeued.
            public const string RequeueCountKey = "requeue_count";
        }

#pragma warning disable S100 // Methods and properties should be named in camel case  

        /// <summary>
        /// Gets the AgentPluginInfo for the current object instance. For an Agent Transmitter object, this method will always be called prior to the call to Initialize.
        /// </summary>
        /// <returns>The AgentPluginInfo for the current object instance.</returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            // Returns the descriptor built once in the AgentPluginInfo field initializer, the same
            // instance on every call.
            return AgentPluginInfo;
        }

        /// <summary>
        /// Method that is called when the plugin starts
        /// </summary>
        public void OnStartPlugin()
        {
        }

        /// <summary>
        /// Method that is called when the plugin stops
        /// </summary>
        public void OnStopPlugin()
        {
            // Dispose cancels _cts, which aborts transmission and cancellation waits linked to it,
            // and releases the settings objects.
            Dispose();
        }

#pragma warning restore S100 // Methods and properties should be named in camel case  

        private const string Name = "Transmission Manager Plugin";

        private const string LogId = "TxManager";

        private const string Description = "Transmits DTP data";

        /// <summary>
        /// Id of the TelemetryConsent plugin
        /// </summary>
        private const string TelemetryConsentPluginId = "{3B0E026C-40B7-4914-9067-42BEDCE5609F}";

        // Descriptor handed back by GetAgentPluginInfo; its name and description reuse the Name
        // and Description constants above.
        private readonly AgentPluginInfo AgentPluginInfo = new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = Torritix.TechHub.Common.PluginInformation.Transmission.TransmissionManager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginApiVersion = "3.5.13.8973",
            PluginEnabled = true
        };

        private readonly IDtpLog _log;

        // One transmitter per Transmitter kind, filled by FindTransmitters when plugins start.
        // TransmitAsync routes units to entries of this map and TryAuditAsync picks the Audit
        // entry. A second plugin reporting the same kind is rejected by Dictionary.Add.
        private readonly Dictionary<Transmitter, ITransmitter> _transmitters = new();

        // Tracks the readiness conditions built in the internal constructor. Most public entry
        // points await WaitForStartAsync on it before touching queues or storage;
        // UnregisterObserverAsync does not.
        private readonly InitializationNotificationSupport _notificationSupport;
        // Serializes TryInitializeTransmittersAsync, which runs both from InitializeAsync and from
        // FindTransmitters when more plugins start later.
        private readonly SemaphoreSlim _initSync = new(1, 1);
        // Cancelled by Dispose; its token is passed to initialization, transmission and requeue
        // steps, and OffloadDataFromQueueAsync polls it to stop early.
        private readonly CancellationTokenSource _cts = new();
        // Maps each transmission id to the client apps that asked for its updates.
        // SubscribeToTransmissionUpdatesAsync fills it and TryRestoreDataQueueAsync reloads it
        // from the data manager at startup; NotifyClientAsync reads it to decide whom to notify.
        private ConcurrentDictionary<TransmissionId, ConcurrentHashSet<ClientAppId>> _subscribers = new();
        
        /// <summary>
        /// Lock to prevent concurrent access to the data queue. This is needed mostly due to the async nature of adding data as well as
        /// the priority feature, which requires walking the entire data queue to find and push certain high priority parcels to the front.
        /// In particular, the insertion of high priority data and the processing of the data queue needs to be synchronized.
        /// </summary>
        private readonly object _queueSync = new();
        // Last state pushed through NotifyClientInternalAsync for each (client, transmission)
        // pair. It is kept only in memory and guarded by locking the dictionary itself, and it is
        // the sole source for GetCurrentTransmissionStatusAsync.
        private readonly Dictionary<(ClientAppId, TransmissionId), TransmissionState> _currentTransmissionState = new();
        // Client identity that CollectMetadataAsync passes to the collection manager when
        // requesting system and operating system metadata.
        private ClientAppId _appId = new ClientAppId("{11f16b1d-d979-490c-9f0b-a118d6b58017}");
        // Scheduled queue keyed by bucket action times. AddToQueue and TryRestoreDataQueueAsync
        // enqueue into it, and its QueueItemAvailable event drives OnQueueItemAvailableAsync.
        private IScheduledQueue<TransmissionDataUnit> _dataQueue;
        private readonly FileSystemUtility _fileSystemUtility;
                
        /// <summary>
        /// Holds transmission configuration, which may change at run-time.
        /// </summary>
        private readonly TransmissionSettings _transmissionSettings;
        private readonly IPluginManager _pluginManager;
        private readonly ITelemetryConsent _telemetryConsent;
        private readonly IConfigurationRequestHandler _configurationRequestHandler;
        private readonly IPrivacy _privacy;
        private readonly ICollectionManager _collectionManager;
        private readonly IDataManager _dataManager;
        // Set only after TryInitializeTransmittersAsync has walked a non-empty transmitter map.
        // The "Initialized" readiness condition returns it, so readiness waits until at least one
        // transmitter has been through Initialize.
        private bool _transmittersInitialized;
        // Transmitter kinds already passed to Initialize, whether the call succeeded or threw;
        // later calls of TryInitializeTransmittersAsync handle only newcomers.
        private readonly HashSet<Transmitter> _initializedTransmitters = new();

        // Guards InitializeAsync, which the readiness check calls on every evaluation, so the
        // setup runs once after it has completed.
        private bool _initialized;

        private bool _disposed;

        private readonly object _proxySync = new();
        private readonly GlobalNetworkSettings _globalNetworkSettings;

        // Lets only one OffloadDataFromQueueAsync run at a time; a second caller fails the
        // zero-timeout wait and returns at once.
        private readonly SemaphoreSlim _offloadSem = new(1, 1);
        // Shared by TryTransmitAsync and CancelTransmissionAsync. At most one attempt sequence or
        // cancellation runs at any moment, across all transmitters and all units.
        private readonly SemaphoreSlim _semaphoreTryTransmit = new(1, 1);
        // At most one observer per client app. RegisterObserverAsync replaces an existing one, and
        // NotifyClientInternalAsync drops an observer whose call throws ObjectDisposedException.
        private readonly ConcurrentDictionary<ClientAppId, IObserver<TransmissionStatus>> _observers = new();
        private readonly ITimeManager _timeManager;

        private readonly INetworkHelper _networkHelper;
        
        // Registry key for transmission configuration
        private const string TransmissionConfigKey = @"SOFTWARE\Torritix\DTP.Transmission\Configuration";
        // Value name for privacy mode setting
        private const string PrivacyModeKey = "PrivacyMode";

        /// <summary>
        /// Creates a new instance of the object
        /// </summary>
        public TransmissionManager(IAgent agent) : 
            this (agent, 
                DtpLog.Create(LogId),
                new ScheduledQueue<TransmissionDataUnit>(), 
                new FileSystemUtility(), 
                PluginProxy.Create<ITelemetryConsent>(agent),
                new TimeManager(),
                new NetworkHelper())
        {
        }

        // Builds the network and transmission settings objects used by the rest of the class and
        // resolves the other plugins as proxies from the agent. The public constructor supplies
        // the default log, queue, file system, time and network implementations.
        private TransmissionManager(IAgent agent,
            IDtpLog dtpLog,
            IScheduledQueue<TransmissionDataUnit> scheduledQueue,
            FileSystemUtility fileSystemUtility,
            ITelemetryConsent telemetryConsent,
            ITimeManager timeManager,
            INetworkHelper networkHelper) : 
            this (dtpLog: dtpLog, 
                  scheduledQueue: scheduledQueue,
                  fileSystemUtility: fileSystemUtility,
                  globalNetworkSettings: new GlobalNetworkSettings(networkHelper, telemetryConsent, new PersistentStore(dtpLog), dtpLog, agent, new ConfigurationManager()),
                  timeManager: timeManager,
                  networkHelper: networkHelper,
                  transmissionSettings: new TransmissionSettings(new ConfigurationManager(), new PersistentStore(dtpLog), dtpLog),
                  telemetryConsent: telemetryConsent,
                  collectionManager: PluginProxy.Create<ICollectionManager>(agent),
                  dataManager: PluginProxy.Create<IDataManager>(agent),
                  configurationRequestHandler: PluginProxy.Create<IConfigurationRequestHandler>(agent),
                  privacy: PluginProxy.Create<IPrivacy>(agent),
                  pluginManager: agent.PluginManager
                  )
        {
        }
#pragma warning disable SA1310
        // Takes every collaborator directly, so all dependencies can be replaced as a unit. It
        // stores them, wires the readiness conditions and event handlers, and starts nothing
        // itself.
        internal TransmissionManager(IDtpLog dtpLog,
            IScheduledQueue<TransmissionDataUnit> scheduledQueue,
            FileSystemUtility fileSystemUtility,
            GlobalNetworkSettings globalNetworkSettings,
            ITimeManager timeManager,
            INetworkHelper networkHelper,
            TransmissionSettings transmissionSettings,
            ITelemetryConsent telemetryConsent,
            ICollectionManager collectionManager,
            IDataManager dataManager,
            IConfigurationRequestHandler configurationRequestHandler,
            IPrivacy privacy,
            IPluginManager pluginManager):
            base(dtpLog)
        {
            _log = dtpLog;
            _telemetryConsent = telemetryConsent;
            _collectionManager = collectionManager;
            _dataManager = dataManager;
            _configurationRequestHandler = configurationRequestHandler;
            _privacy = privacy;
            _timeManager = timeManager;
            _networkHelper = networkHelper;
            _globalNetworkSettings = globalNetworkSettings;
            _dataQueue = scheduledQueue;
#pragma warning restore SA1310
            _fileSystemUtility = fileSystemUtility;
            _transmissionSettings = transmissionSettings;
            _pluginManager = pluginManager;

            // The three proxy conditions are false for any implementation that is not a
            // PluginProxy. The transmitter condition holds once FindTransmitters has added an
            // entry, and the queue condition holds once StartMonitor has run in InitializeAsync.
            _notificationSupport = new InitializationNotificationSupport(this,
                _log,
                new[] {
                new InitializationNotificationCondition("CollectionManager is ready",
                    () => _collectionManager is PluginProxy proxy && proxy.IsReady()),
                new InitializationNotificationCondition("DataManager is ready",
                    () => _dataManager is PluginProxy proxy && proxy.IsReady()),
                new InitializationNotificationCondition("TelemetryConsent is ready",
                    () => _telemetryConsent is PluginProxy proxy && proxy.IsReady()),
                new InitializationNotificationCondition("Transmitters found",
                    () => _transmitters.Any()),
                new InitializationNotificationCondition("Initialized", () =>
                {
                    _log.Trace("About to call InitializeAsync().Wait()");
                    // Evaluating this condition runs InitializeAsync synchronously on the calling
                    // thread. After a successful first run, the _initialized guard makes later
                    // evaluations return at once.
                    InitializeAsync().Wait();
                    _log.Trace("Successfully returned from InitializeAsync().Wait()");
                    return _transmittersInitialized;
                }),
                new InitializationNotificationCondition("DataQueue started",
                    () => _dataQueue is { IsStarted: true }) });

            // Re-raises the support object's notifications as this class's own
            // InitializationStateNotification event.
            _notificationSupport.InitializationStateNotification +=
                (s, e) => InitializationStateNotification.SafeInvoke(s, e);

            // Subscribed before InitializeAsync starts the monitor, so no due item is raised
            // without a handler.
            _dataQueue.QueueItemAvailable += OnQueueItemAvailableAsync;

            // Each PluginsStarted batch is scanned for transmitters, so transmitter plugins that
            // start after this class are still picked up.
            _pluginManager.PluginsStarted += (s, e) => 
            {
                FindTransmitters(e.ChangedPlugins); // Look for available transmitters
            };
        }

        // Signals readiness only when every condition holds. Exceptions are logged rather than
        // thrown, so FindTransmitters, which calls this after each batch, is not interrupted.
        internal void ConditionedSignalInitialization()
        {
            try
            {
                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            }
            catch (Exception e)
            {
                _log.Error(e, "Failure during the Conditioned Initialization Signalization");
            }
        }

        // Runs network settings, then transmission settings with their change handler, then
        // transmitters, then the restored queue and subscriptions, and finally the queue monitor.
        // Restoring first means persisted items are already queued when monitoring starts. An
        // exception from the awaited steps leaves _initialized false.
        private async Task InitializeAsync(CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();
            if (_initialized)
            {
                return;
            }

            await _globalNetworkSettings.InitializeAsync(ct).ConfigureAwait(false);

            _transmissionSettings.Initialize();
            // A change to QueueInterval restarts the monitor through this handler; Dispose removes
            // the same handler.
            _transmissionSettings.RuntimeConfigurationChanged +=
                RuntimeConfigurationChangedHandler;

            await TryInitializeTransmittersAsync(_cts.Token).ConfigureAwait(false);

            await TryRestoreDataQueueAsync(_cts.Token).ConfigureAwait(false);

            try
            {
                _log.Info($"Starting data queue with interval: {_transmissionSettings.QueueInterval}!");
                // CheckNetworkAsync is handed to the monitor with the interval. A failure to start
                // is logged as fatal, but _initialized is still set, so only the "DataQueue
                // started" condition then holds readiness back.
                _dataQueue.StartMonitor(_transmissionSettings.QueueInterval, CheckNetworkAsync, _timeManager, false);
            }
            catch (Exception e)
            {
                _log.Fatal($"Failed to initialize configuration and start the queue: {e}");
            }
            _initialized = true;
        }

        // Reacts only to QueueInterval: the monitor is stopped and restarted so the new interval
        // takes effect. Other setting names fall through, and the method returns false in every
        // case.
        private bool RuntimeConfigurationChangedHandler(string name)
        {
            if (name == nameof(TransmissionSettings.QueueInterval))
            {
                _log.Info("Stopping data queue temporarily...");
                _dataQueue.Stop(_cts.Token);
                _log.Info($"Restarting data queue with interval: {_transmissionSettings.QueueInterval}!");
                _dataQueue.StartMonitor(_transmissionSettings.QueueInterval, CheckNetworkAsync, _timeManager, false);
            }
            return false;
        }

        // Asks the network helper with the configured strategy. When the check itself throws, it
        // answers true and leaves the decision to the transmitters, whose failures go through the
        // normal retry handling.
        private async Task<bool> CheckNetworkAsync()
        {
            try
            {
                return await _networkHelper.IsNetworkAvailableAsync(_transmissionSettings.NetworkCheckStrategy);
            }
            catch (Exception e)
            {
                _log.Warning(e, "Failed to check the network. Passing the work to the transmitters");
                return true;
            }
        }

        // Handler for due queue items, and also called by the offload. Only High priority bypasses
        // the hour check. For example, with allowed hours 1 to 5 and an action time of 14:00, a
        // Low or Realtime unit is requeued starting from the current time. Exceptions are logged
        // and swallowed, so the queue never sees a failing handler.
        private async Task OnQueueItemAvailableAsync(DateTimeOffset actionTime, TransmissionDataUnit item)
        {
            try
            {
                _log.Info($"{nameof(OnQueueItemAvailableAsync)}: new tdu added for TID: {item.Id} with action time {actionTime}");
                if (item.Data.Configuration.Priority != Priority.High &&
                    !_transmissionSettings.AllowedUploadHours.Contains(actionTime.Hour))
                {
                    _log.Trace($"{nameof(OnQueueItemAvailableAsync)}: Requeue Data {item.Id}");
                    await RequeueDataAsync(item, DateTimeOffset.UtcNow, _cts.Token).ConfigureAwait(false);
                    return;
                }

                _log.Trace($"{nameof(OnQueueItemAvailableAsync)}: Transmitting {item.Id}");
                // Passing the default token leaves _cts, linked inside TryTransmitAsync, as the
                // only way to cancel this transmission.
                await TransmitAsync(item, default).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.Warning($"Failed to transmit a data unit {item.Id}: {e}");
            }
        }

        // Starts one TryTransmitAsync per routed transmitter. They share _semaphoreTryTransmit, so
        // the attempts run one after another even though they are awaited together.
        private async Task TransmitAsync(TransmissionDataUnit item, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var allTasks = _transmitters
                .Where(kvp =>
                {
                    // A client with a routing entry is sent only to its configured transmitter.
                    // Every other client goes to the Bradaza transmitter. If no transmitter matches,
                    // nothing is sent and the item stays queued.
                    return _transmissionSettings
                        .TransmitterRoutingConfiguration
                        .TryGetValue(item.Data.ClientInfo.ClientAppId, out var t)
                        ? kvp.Key.Equals(t)
                        : kvp.Key is Transmitter.Bradaza;
                })
                .Select(kvp => TryTransmitAsync(kvp.Value, item, _cts.Token))
                .ToList();

            // Task.WhenAll waits for every attempt and rethrows if any of them failed; on the
            // queue path OnQueueItemAvailableAsync logs that exception.
            await (allTasks.Any() ? Task.WhenAll(allTasks) : Task.CompletedTask).ConfigureAwait(false);
        }

        // Formats the measured duration as hours:minutes:seconds.milliseconds, for example
        // 00:00:01.250.
        private void Log(Performance p, string timedData)
        {
            _log.Trace($"{timedData} took : {p.ExecutionTimeSpan:hh\\:mm\\:ss\\.fff}");
        }

        /// <summary>
        /// Transmit data
        /// </summary>
        /// <param name="data">The data that will be sent.</param>
        /// <param name="ct">Cancellation token</param>
        public async Task<TransmissionId> TransmitDataAsync(BaseTransmissionData data, CancellationToken ct)
        {
            // Stamps the event with _timeManager.GetCurrentTime(); the overload takes its
            // scheduling time separately from GetCurrentUtcTime.
            return await TransmitDataAsync(data, _timeManager.GetCurrentTime(), ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Transmit data
        /// </summary>
        /// <param name="data">The data that will be sent.</param>
        /// <param name="ct">Cancellation token</param>
        public async Task<TransmissionId> TransmitDataAsync(BaseTransmissionData data, DateTimeOffset eventCreateTime, CancellationToken ct)
        {
            // Waits until readiness is signalled, so data submitted during startup does not reach
            // an unstarted queue.
            await _notificationSupport.WaitForStartAsync(ct);
            _log.Trace($"{nameof(TransmitDataAsync)}: start queueing data...");

            // Get the current time and record it in the TDU.
            //
            var now = _timeManager.GetCurrentUtcTime();

            // The schedule is built from the data before redaction and anonymization. It is a lazy
            // sequence, so buckets are only evaluated when AddToQueue scans them.
            var expectedTransmissionTimes = ComputeTransmissionSchedule(data, now);
            var dataUnit = TransmissionDataUnit.Create(data, TransmissionId.New(), eventCreateTime);

            // RedactPrivacyData only yields. When privacy mode is enabled, the anonymized unit
            // replaces dataUnit for every later step, including auditing, queueing and
            // persistence.
            await RedactPrivacyData(data);

            // Privacy mode is asked of the configuration request handler here, not read through
            // GetPrivacyModeFromRegistry.
            if (await _configurationRequestHandler.GetTransmissionPrivacyModeAsync(ct) == TransmissionPrivacyMode.Enabled)
            {
                _log.Trace($"Transmission privacy mode is enabled. Anonymizing data...");
                dataUnit = await _privacy.AnonymizeAsync(dataUnit).ConfigureAwait(false);
            }

            // Auditing happens before the consent check, so the audit transmitter receives each
            // unit even when the unit is then rejected for missing consent. Audit results are only
            // logged.
            await TryAuditAsync(dataUnit, _cts.Token).ConfigureAwait(false);

            // Consent is skipped only when the data's options carry AllowWithoutUserConsent.
            // Otherwise, missing consent throws before anything is queued, persisted or announced.
            if (!data.Configuration.Options.HasFlag(TransmissionOptions.AllowWithoutUserConsent) &&
                !await _telemetryConsent.GetTelemetryConsentAsync().ConfigureAwait(false))
            {
                _log.Trace($"Throwing exception as telemetry consent not provided for  TDU with TID: {dataUnit.Id}");
                throw new NoTelemetryConsentException("Transmission consent not provided.");
            }

            // Realtime units stay out of the in-memory queue and are persisted with the current
            // time. Other priorities are persisted with the bucket time that AddToQueue picked.
            var eventCreateTimeDateTimeOffset = now;
            _log.Info($"{(data.Configuration.Priority != Priority.Realtime ? "" : "Not ")}Adding TID \"{dataUnit.Id}\" to local queue as the priority is {data.Configuration.Priority}");
            if (data.Configuration.Priority != Priority.Realtime)
            {
                eventCreateTimeDateTimeOffset = AddToQueue(dataUnit, expectedTransmissionTimes);
            }

            try
            {
                // If persisting fails, the unit is taken back out of the in-memory queue before
                // rethrowing, so memory holds no unit the store never recorded.
                await _dataManager.PersistQueueItemAsync(eventCreateTimeDateTimeOffset, dataUnit, ct);
            }

            catch (Exception e)
            {
                _dataQueue.RemoveWhere(d => d.Id == dataUnit.Id);
                _log.Error($"Failed to persist data queue item: {e}");
                throw;
            }


            // The Queued notification names the routed transmitter and falls back to
            // Transmitter.Bradaza, the same choice TransmitAsync makes.
            await NotifyClientAsync(dataUnit, _transmissionSettings.TransmitterRoutingConfiguration.TryGetValue(data.ClientInfo.ClientAppId, out var transmitter) ? transmitter : Transmitter.Bradaza, TransmissionState.Queued, string.Empty, ct).ConfigureAwait(false);

            if (data.Configuration.Priority == Priority.Realtime)
            {
                _log.Trace($"Transmitting TDU with TID: {dataUnit.Id} immediately as the priority is: {data.Configuration.Priority}");
                // For Realtime, the caller's await covers the whole transmission, including
                // immediate retries and any requeue.
                await TransmitAsync(dataUnit, ct).ConfigureAwait(false);
            }

            // The offload is started without being awaited; it trims the queue toward
            // LowWatermark. For example, HighWatermark 1000 and LowWatermark 800 with 1000 queued
            // units gives up to 200 units to remove.
            if (_dataQueue.Count() >= _transmissionSettings.HighWatermark)
            {
                _ = OffloadDataFromQueueAsync().ConfigureAwait(false);
            }

            return dataUnit.Id;
        }

        // High and Realtime may use any bucket of the day; other priorities use only buckets whose
        // hour is an allowed upload hour.
        private IEnumerable<DateTimeOffset> ComputeTransmissionSchedule(BaseTransmissionData data, DateTimeOffset now)
        {
            return (data.Configuration.Priority == Priority.High ||
                    data.Configuration.Priority == Priority.Realtime)
                ? ComputeHighPriorityBuckets(now)
                : ComputeNormalPriorityBuckets(now);
        }

        /// <summary>
        /// Register observer for communicating transmission state updates to the client application.
        /// </summary>
        /// <param name="clientAppId">Client application subscribing for transmission state updates.</param>
        /// <param name="observer">Observer to send the transmission state updates.</param>
        /// <param name="ct">Cancellation Token</param>
        public async Task RegisterObserverAsync(ClientAppId clientAppId, IObserver<TransmissionStatus> observer, CancellationToken ct = default)
        {
           ct.ThrowIfCancellationRequested();

           await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            // Adding fails when the client already has an observer. The old one is then removed
            // and the new observer stored, so the latest registration wins.
            if (!_observers.TryAdd(clientAppId, observer))
            {
                _log.Warning("Client is already subscribed - dropping old subscription");
                if (_observers.Remove(clientAppId, out _))
                {
                    _observers.AddOrUpdate(clientAppId, observer, (key, oldValue) => observer);
                }
            }
        }

        /// <summary>
        /// Register for receiving the transmission state updates
        /// </summary>
        /// <param name="clientAppId">Client application subscribing for transmission state updates.</param>
        /// <param name="transmissionId">TransmissionId to track.</param>
        /// <param name="ct">Cancellation Token</param>
        public async Task SubscribeToTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();

            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            // Check if the client is already registered to receive notifications
            if (!_observers.TryGetValue(clientAppId, out _))
            {
                // A subscription requires a registered observer first; without one the request is
                // logged and ignored, and nothing is persisted.
                _log.Warning($"Client {clientAppId} is not subscribed for notifications");
                return;
            }

            // Persist the subscription to the database
            await _dataManager.PersistSubscriberAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);

            // Add the client to the subscriber list if successfully persisted to the database
            _ = _subscribers
                .GetOrAdd(transmissionId, _ => new ConcurrentHashSet<ClientAppId>())
                .Add(clientAppId);
            // The subscription is persisted before the in-memory set is updated, so a failing
            // store call leaves no in-memory subscription behind.
            _log.Debug($"ClientAppId {clientAppId} successfully added as a subscriber to receive transmission updates.");

            // Fetch possible missing states
            var previousState = await _dataManager.GetCurrentNotificationStateAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
            var notifiedState = await _dataManager.GetNotifiedStateAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);

            // Compare states and notify if there's a mismatch
            if (previousState.Item1 is not null && (notifiedState is null || previousState.Item1 > notifiedState))
            {
                // Replays an update that was stored while no observer was attached. The comparison
                // uses the enum's underlying values: a stored state is sent when its value exceeds
                // the last delivered one, or when nothing has been delivered yet.
                var transmissionStatus = new TransmissionStatus(
                    transmissionId,
                    _transmissionSettings.TransmitterRoutingConfiguration.TryGetValue(clientAppId, out var transmitter)
                        ? transmitter
                        : Transmitter.Bradaza,
                    previousState.Item1.Value,
                    previousState.Item2
                );

                // NotifyClientInternalAsync also records the state as notified, so the same state
                // is not replayed by a later subscribe.
                await NotifyClientInternalAsync(clientAppId, transmissionStatus, ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Unregister for receiving the transmission state updates
        /// </summary>
        /// <param name="clientAppId">Client application subscribing for transmission state updates.</param>
        /// <param name="transmissionId">TransmissionId to track.</param>
        /// <param name="ct">Cancellation Token</param>
        public async Task UnsubscribeFromTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();

            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            // With no in-memory entry for the id, the store is not touched at all.
            if (!_subscribers.TryGetValue(transmissionId, out var receivers))
            {
                return;
            }

            // The client leaves the in-memory set first, then the store. The id's entry in
            // _subscribers is removed once its set is empty.
            _ = receivers.TryRemove(clientAppId);
            await _dataManager.RemoveSubscriberAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);

            if (receivers.Contains(clientAppId) || receivers.Any())
            {
                return;
            }

            _ = _subscribers.TryRemove(transmissionId, out _);
        }

        /// <summary>
        /// Unregister the client to unregister for the transmission state updates.
        /// </summary>
        /// <param name="clientAppId">Client application unsubscribing for transmission state updates.</param>
        /// <param name="ct">Cancellation Token</param>


        public async Task UnregisterObserverAsync(ClientAppId clientAppId, CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();

            // Unlike most public calls, this one does not wait for readiness. An unknown client
            // throws ArgumentException. Its entries in _subscribers stay, so later updates for it
            // are persisted by NotifyClientAsync rather than delivered.
            if (!_observers.ContainsKey(clientAppId))
            {
                throw new ArgumentException($"Cannot unsubscribe {clientAppId} that has not subscribed");
            }

            if (!_observers.Remove(clientAppId, out _))
            {
                throw new InvalidOperationException($"Failed to remove {clientAppId} subscription");
            }

            // The removal above is synchronous; this yield only makes the returned task complete
            // asynchronously.
            await Task.Yield().ConfigureAwait(false);
        }

        /// <summary>
        /// Retrieve current transmission state associated for an app.
        /// </summary>
        /// <param name="clientAppId">Client to query transmission state for.</param>
        /// <param name="ct">Cancellation token</param>
        public async Task<IEnumerable<TransmissionStatus>> GetCurrentTransmissionStatusAsync(ClientAppId clientAppId, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            // Uses the same lock as NotifyClientInternalAsync, and ToList builds the result inside
            // it, so callers get a snapshot. Only states that went through
            // NotifyClientInternalAsync appear, and nothing here survives a restart.
            lock (_currentTransmissionState)
            {
                return _currentTransmissionState
                    .Where(kvp => kvp.Key.Item1 == clientAppId)
                    .Select(kvp => new TransmissionStatus(kvp.Key.Item2,
                    _transmissionSettings.TransmitterRoutingConfiguration.TryGetValue(clientAppId, out var transmitter) ? transmitter : Transmitter.Bradaza,
                    kvp.Value
                )).ToList();
            }
        }

        /// <summary>
        /// Retrieve current transmission state associated with a transmission.
        /// </summary>
        /// <param name="clientAppId">Id of the client application.</param>
        /// <param name="transmissionId">TransmissionId to retrieve transmission stauts for.</param>
        /// <param name="ct">Cancellation token</param>
        /// <exception cref="InvalidOperationException">Exception thrown when the transmission state information cannot be found</exception>
        public async Task<TransmissionStatus> QueryCurrentTransmissionStatusAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);

            var description = string.Empty;
            DateTimeOffset? updatedTime = null;

            // Reads state, description and update time from the data manager. A missing state
            // throws InvalidOperationException, which TryTransmitAsync catches and treats as not
            // final. A missing update time only logs a warning.
            var result = await _dataManager.GetCurrentNotificationStateAsync(clientAppId, transmissionId, ct).ConfigureAwait(false);
            var state = result.Item1;
            description = result.Item2;
            updatedTime = result.Item3;

            if (state is null)
            {
                throw new InvalidOperationException($"Failed to get the current state for {transmissionId}");
            }

            if (updatedTime is null)
            {
                _log.Warning($"Failed to get the updated time for {transmissionId}");
            }

            return new TransmissionStatus(
                transmissionId,
                _transmissionSettings.TransmitterRoutingConfiguration.TryGetValue(clientAppId, out var transmitter) ? transmitter : Transmitter.Bradaza,
                state.Value,
                description,
                updatedTime);
        }

        /// <summary>
        /// Applies the new proxy settings to the Global Network Settings.
        /// </summary>
        /// <param name="proxySettings">The proxy settings to apply.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            _log.Info("ApplyProxySettingsAsync: Received new proxy settings.. updating the global network settings.");
            // Saving and applying the proxy is left to GlobalNetworkSettings, the same instance
            // passed to each transmitter's Initialize.
            _globalNetworkSettings?.SaveAndUpdateProxySettings(proxySettings);
        }

        /// <summary>
        /// Resets the proxy settings to their default state asynchronously.
        /// </summary>
        /// <param name="ct">
        /// The cancellation token used to cancel the asynchronous operation.
        /// </param>
        public async Task ResetProxySettingsAsync(CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            _log.Info("ResetProxySettingsAsync: Received request to reset proxy settings.. updating the global network settings.");
            // The reset is likewise left to the shared GlobalNetworkSettings instance.
            _globalNetworkSettings?.ResetProxySettings();
        }
        /// <summary>
        /// Configures transmission privacy mode
        /// </summary>
        /// <param name="privacyMode">The setting to configure.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task SetTransmissionPrivacyModeAsync(TransmissionPrivacyMode privacyMode, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

            // Values other than Enabled and Disabled are dropped without error, leaving the stored
            // mode unchanged.
            if (IsValidPrivacyMode(privacyMode))
            {
                SavePrivacyMode(privacyMode);
            }
        }

        /// <summary>
        /// Query current transmission privacy mode
        /// </summary>
        /// <param name="ct">The cancellation token used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task<TransmissionPrivacyMode> GetTransmissionPrivacyModeAsync(CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            // Reads back the value that SavePrivacyMode writes.
            return GetPrivacyModeFromRegistry();
        }

        /// <summary>
        /// Saves the provided privacy mode setting to the persistent storage
        /// </summary>
        /// <param name="privacyMode">Configuration settings for privacy options.</param>
        private void SavePrivacyMode(TransmissionPrivacyMode privacyMode)
        {
            _log?.Trace($"Privacy Mode received : {privacyMode}");
            try
            {
                // Writes a DWORD under HKLM: 1 for Enabled, 0 for Disabled. CreateSubKey opens the
                // key when it already exists. Errors such as missing rights are only logged, so
                // the caller still sees success.
                using var registryKey = Registry.LocalMachine.CreateSubKey(TransmissionConfigKey, true);
                registryKey?.SetValue(PrivacyModeKey, privacyMode == TransmissionPrivacyMode.Enabled ? 1 : 0, RegistryValueKind.DWord);

                _log?.Trace($"Privacy Mode set sucessfully in registry: {privacyMode}");
            }
            catch (Exception ex)
            {
                _log?.Warning("Error occurred while saving privacy mode in registry: " + ex.Message);
            }
        }
        /// <summary>
        /// Retrieves the privacy mode setting from the registry.
        /// </summary>
        /// <returns>The privacy mode setting retrieved from the registry, or TransmissionPrivacyMode.Disabled if retrieval fails.</returns>
        private TransmissionPrivacyMode GetPrivacyModeFromRegistry()
        {
            try
            {
                using RegistryKey? key = Registry.LocalMachine.OpenSubKey(TransmissionConfigKey, true);

                // A missing key, a missing value, a non-integer value or an exception all give
                // Disabled. Only exactly 1 maps to Enabled, so a stored 2 reads as Disabled.
                if (key == null)
                {
                    return TransmissionPrivacyMode.Disabled;
                }

                object? value = key.GetValue(PrivacyModeKey);
                if (value is int intValue)
                {
                    return intValue == 1 ? TransmissionPrivacyMode.Enabled : TransmissionPrivacyMode.Disabled;
                }
                return TransmissionPrivacyMode.Disabled;
            }
            catch (Exception ex)
            {
                _log?.Error(ex, "Error occurred while retrieving privacy mode from registry: " + ex.Message);
            }
            return TransmissionPrivacyMode.Disabled;
        }

        /// <summary>
        /// Checks if the provided privacy mode is valid.
        /// </summary>
        private bool IsValidPrivacyMode(TransmissionPrivacyMode privacyMode)
        {
            // Rejects enum values outside the two named members, such as an integer cast to
            // TransmissionPrivacyMode.
            return privacyMode == TransmissionPrivacyMode.Disabled || privacyMode == TransmissionPrivacyMode.Enabled;
        }

        // An async void handler for PluginsStarted, so every exception is caught inside. Only
        // plugins implementing both ITransmitter and IAgentPlugin count;
        // TryInitializeTransmittersAsync casts to IAgentPlugin to log the plugin name.
        private async void FindTransmitters(IReadOnlyCollection<IFrameworkPlugin> changedPlugins)
        {
            try
            {
                var transmitterPlugins = changedPlugins
                    .Where(o => o is ITransmitter && o is IAgentPlugin);

                if (!transmitterPlugins.Any())
                {
                    return;
                }

                _log.Info($"Found {transmitterPlugins.Count()} transmitters");

                foreach (var transmitter in transmitterPlugins.Cast<ITransmitter>())
                {
                    try
                    {
                        // Dictionary.Add throws ArgumentException on a duplicate kind, and the
                        // transmitter registered first for that kind is kept.
                        _transmitters.Add(transmitter.TransmitterSupport, transmitter);
                    }
                    catch (ArgumentException e)
                    {
                        var error = $"More than one transmitter supporting {transmitter.TransmitterSupport} is not allowed";
                        _log.Error(e, error);
                    }
                }

                // Before initialization, InitializeAsync picks these up. After it, newcomers must
                // be initialized here; kinds already initialized are skipped.
                if (_initialized) 
                {
                    await TryInitializeTransmittersAsync(_cts.Token);
                }

                // A newly found transmitter can be the last missing condition, so readiness is
                // rechecked after every batch.
                ConditionedSignalInitialization();
            }
            catch (Exception e)
            {
                _log.Error($"An exception occurred while finding transmitters: {e}");
            }
        }

        public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

        public ValueTask<InitializationState> GetCurrentInitializationStateAsync()
        {
            return _notificationSupport.GetCurrentInitializationStateAsync();
        }

        // Cancelling _cts aborts waits in TryTransmitAsync and CancelTransmissionAsync that link
        // to it, and stops OffloadDataFromQueueAsync loops at their next check.
        public void Dispose()
        {
            if (_disposed)
                return;

            _transmissionSettings.RuntimeConfigurationChanged -= RuntimeConfigurationChangedHandler;

            _cts.Cancel();
            _cts.Dispose();

            _transmissionSettings.Dispose();
            _globalNetworkSettings?.Dispose();
            _disposed = true;
        }

        // Returns early when every known kind is initialized, when none are known, or when there
        // is no collection manager; _transmittersInitialized then keeps its value. Metadata is
        // collected once and shared. If collection throws, no transmitter is marked and a later
        // call tries again.
        private async Task TryInitializeTransmittersAsync(CancellationToken ct)
        {
            using var _ = await _initSync.DisposableWaitAsync(ct);
            if (_transmitters.Keys.All(_initializedTransmitters.Contains) || !_transmitters.Any() || _collectionManager == null)
            {
                return;
            }

            _log.Info($"Initializing {_transmitters.Count} transmitters");

            var sysInfo = await CollectMetadataAsync<SystemInformation>(ct);
            var osInfo = await CollectMetadataAsync<OperatingSystemInfo>(ct);

            foreach (var (transmitterId, transmitter) in _transmitters)
            { 
                // HashSet.Add returns false for kinds already handled. A kind is marked before
                // Initialize runs, so a transmitter whose Initialize throws is not tried again.
                if (!_initializedTransmitters.Add(transmitterId))
                {
                    continue;
                }

                try
                {
                    transmitter.Initialize(new SystemEnvelope(sysInfo, osInfo), _globalNetworkSettings);
                }
                catch (Exception e)
                {
                    _log.Warning($"Failed to initialize {((IAgentPlugin)transmitter).GetAgentPluginInfo().PluginName}: {e}");
                }
            }
            _transmittersInitialized = true;
        }

        // The new T() only supplies its metadata's datatype id. The first collected item is
        // deserialized, and a missing item, or one that deserializes to null, ends in
        // DtpException.
        private async Task<T> CollectMetadataAsync<T>(CancellationToken ct) where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
        {
            var i = new T();
            var collectionItem = (await _collectionManager.CollectDatatypeUsingDefaultAgeAsync(_appId, i.Metadata.DatatypeId, ItemId.All, ct))
                .FirstOrDefault();

            var item = collectionItem == null
                ? default
                : collectionItem.SerializedBlob.Deserialize<T>();

            return item ?? throw new DtpException($"Failed to collect {typeof(T).Name}");
        }


        // Persisted units go straight back in at their stored action times, bypassing AddToQueue,
        // so the bucket cap is not reapplied. Subscriptions are restored after the queue. A
        // failure stops the restore where it is and is only logged, so part of the data may
        // already be back.
        private async Task TryRestoreDataQueueAsync(CancellationToken ct)
        {
            if (_dataManager == null)
            {
                return;
            }

            try
            {
                var storedQueue = await _dataManager.ReadPersistedQueueAsync(ct).ConfigureAwait(false);

                foreach (var item in storedQueue)
                {
                    _log.Debug($"Restoring {item.DataUnit.Id} for expected transmission time {item.ActionTime}");
                    _dataQueue.Enqueue(item.ActionTime, item.DataUnit);
                }

                // Flattens the queue's buckets to count the restored units and compares that with
                // the number of stored entries.
                _log.Info($"Successfully restored {_dataQueue.SelectMany(kvp => kvp.Value).Count()} items out of {storedQueue.Count()} to the queue");

                var subscribers = await _dataManager.GetSubscribersAsync(ct).ConfigureAwait(false);
                if (subscribers == null) return;

                _log.Trace($"Found {subscribers.Count} subscriptions in DB!");

                foreach (var subscriber in subscribers)
                {
                    _subscribers.GetOrAdd(subscriber.Item2, _ => new ConcurrentHashSet<ClientAppId>())
                        .Add(subscriber.Item1);
                }
            }
            catch (Exception e)
            {
                _log.Warning($"Failed to restore the persisted data queue: {e}");
            }
        }

        // Holds the shared semaphore for the whole attempt sequence. A unit already in a final
        // state is skipped; otherwise immediate attempts run until the unit ends, is requeued or
        // runs out of attempts.
        private async Task TryTransmitAsync(ITransmitter transmitter, TransmissionDataUnit tdu, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            using var cts = _cts.LinkToken(ct);
            ct = cts.Token;
            await _semaphoreTryTransmit.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                try
                {
                    // A unit already Completed, Failed or Cancelled is not sent again. A lookup
                    // failure means no stored state, and the send proceeds.
                    var futureTransmissionState = (await QueryCurrentTransmissionStatusAsync(tdu.Data.ClientInfo.ClientAppId, tdu.Id, ct).ConfigureAwait(false))?.State;
                    if (IsTransmissionStateFinal(futureTransmissionState))
                    {
                        return;
                    }
                }
                catch (TransmissionIdNotFoundException te)
                {
                    _log.Warning(te, $"Transmission state not found for TransmissionId: {tdu.Id}");
                }
                catch (InvalidOperationException ie)
                {
                    _log.Warning(ie, $"Transmission state not found for TransmissionId: {tdu.Id}");
                }

                var retryCount = _transmissionSettings.ImmediateMaxRetryCount;
                if (retryCount > 100) //  Prevent performance problems in case the user enters an excessive number of retries.
                {
                    _log.Warning($"The configuration specifies an excessively large immediate retry count of {retryCount}. Limiting to 100 retries.");
                    retryCount = 100;
                }

                var interval = _transmissionSettings.ImmediateRetryInterval;
                // Caps the total immediate retry time at one queue interval. Example: 5 retries at
                // 30 seconds against a one-minute queue interval is 150 seconds, so each wait
                // becomes 60 / 5 = 12 seconds. With a count of 0 the product is zero, no division
                // happens, and the loop below is skipped.
                if ((interval * retryCount) > _transmissionSettings.QueueInterval)
                {
                    var newInterval = _transmissionSettings.QueueInterval / retryCount;
                    _log.Warning($"Configuration specifies too large an immediate retry interval that would degrade performance. Using {newInterval}");
                    interval = newInterval;
                }

                ITransmissionResultAction result = null;

                // Each pass makes one attempt. An exception or a null result goes to the catch,
                // and the next attempt starts without delay; an unknown result type waits one
                // interval first.
                for (var i = 0; i < retryCount; i++)
                {
                    if (result is TransmissionAction.Success or TransmissionAction.Ignore)
                    {
                        return;
                    }

                    var performance = new Performance();
                    try
                    {
                        // Without network, the unit is requeued one queue interval ahead without
                        // enforcing the requeue count, so outages do not use up MaxRetryCount.
                        if (!await CheckNetworkAsync().ConfigureAwait(false))
                        {
                            await RetryLater(new TransmissionAction.RetryLater("Transmission was not successful and will be retried later.") { MinimumWaitTime = _transmissionSettings.QueueInterval }.MinimumWaitTime, "No Network Access", false, ct).ConfigureAwait(false);
                            return;
                        }

                        result = await performance.MeasureExecutionAsync(() => InvokeTransmitterAsync(transmitter, tdu, ct)).ConfigureAwait(false);
                        _log.Debug($"Transmission result for \"{tdu.Id}\" attempt {i + 1}/{retryCount} is {result}");

                        if (result == null)
                        {
                            throw new InvalidOperationException($"Transmitter supporting {transmitter.TransmitterSupport} returned null");
                        }

                        // Success and Ignore both end the unit: it leaves the in-memory queue and
                        // the store. The client sees Completed for Success and Failed for Ignore,
                        // with the transmitter's message. Notification and store failures are only
                        // logged.
                        if (result is TransmissionAction.Success or TransmissionAction.Ignore)
                        {
                            _log.Trace($"Removing \"{tdu.Id}\" from local data queue.");
                            _dataQueue.RemoveWhere(d => d.Id == tdu.Id);

                            try
                            {
                                await NotifyClientAsync(tdu, transmitter.TransmitterSupport, result is TransmissionAction.Success ? TransmissionState.Completed : TransmissionState.Failed, result.Message, ct).ConfigureAwait(false);
                            }
                            catch (Exception e)
                            {
                                _log.Warning(e, "Failed to notify client about the transmission result");
                            }

                            try
                            {
                                await _dataManager.RemoveQueueItemAsync(tdu.Id, ct).ConfigureAwait(false);
                                return;
                            }
                            catch (Exception e)
                            {
                                _log.Info(e, $"Failed to remove queue item {tdu.Id} from the database");
                                return;
                            }
                        }

                        // RetryImmediately refreshes the proxy first when asked, then waits the
                        // possibly shortened interval before the next attempt.
                        if (result is TransmissionAction.RetryImmediately)
                        {
                            if (((TransmissionAction.RetryImmediately)result).RefreshProxy)
                            {
                                _globalNetworkSettings.RefreshProxy();
                            }
                            await Task.Delay(interval, ct).ConfigureAwait(false);
                            continue;
                        }

                        // RetryLater requeues after the transmitter's minimum wait and counts
                        // toward MaxRetryCount.
                        if (result is TransmissionAction.RetryLater)
                        {
                            if (((TransmissionAction.RetryLater)result).RefreshProxy)
                            {
                                _globalNetworkSettings.RefreshProxy();
                            }
                            await RetryLater(((TransmissionAction.RetryLater)result).MinimumWaitTime, result.Message, true, ct).ConfigureAwait(false);
                            return;
                        }

                        _log.Error($"An invalid result type {result.GetType().Name} came back from {transmitter.TransmitterSupport}");
                        await Task.Delay(interval, ct).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        _log.Warning(e, $"An unexpected exception occurred during transmission attempt {i + 1}/{retryCount}");
                    }
                    finally
                    {
                        Log(performance, $"Transmitting Data for {tdu}");
                    }
                }

                // When every immediate attempt has failed, the unit is requeued from now with no
                // extra wait, and this counts as a requeue.
                _log.Error($"Failed to transmit data after {retryCount} immediate retries... Adding back to queue");
                await RetryLater(TimeSpan.Zero, "Failed transmit after immediate retries", true, ct).ConfigureAwait(false);
            }
            finally
            {
                // Released in finally, so a return or exception in any branch frees the next
                // waiting transmission or cancellation.
                _semaphoreTryTransmit.Release();
            }

            // Example with MaxRetryCount 3: stored counts 0, 1 and 2 are accepted and written back
            // as 1, 2 and 3; the fourth enforced requeue reads 3 and drops the unit, removing it
            // from the store and reporting Failed. A missing key or missing metadata reads as 0.
            // int.Parse throws on a stored value that is not a number.
            async Task RetryLater(TimeSpan minimumWaitTime, string message, bool enforceRequeueCount, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();

                var startTime = _timeManager.GetCurrentUtcTime();
                startTime += minimumWaitTime;

                if (enforceRequeueCount)
                {
                    // Check for the requeue count
                    var requeueCount = int.Parse(tdu.Data.CustomPayloadMetadata?.GetValueOrDefault(CustomPayloadMetadataKeys.RequeueCountKey, "0") ?? "0");
                    if (requeueCount >= _transmissionSettings.MaxRetryCount)
                    {
                        message = $"Maximum retry count ({_transmissionSettings.MaxRetryCount}) reached. Data unit {tdu.Id} has been requeued {requeueCount} times and it will be dropped.";
                        _log.Warning(message);

                        await _dataManager.RemoveQueueItemAsync(tdu.Id, ct).ConfigureAwait(false);

                        try
                        {
                            await NotifyClientAsync(tdu, transmitter.TransmitterSupport, TransmissionState.Failed, message, ct).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            _log.Warning(e, "Failed to notify client about the transmission result");
                        }
                        return;
                    }

                    if (tdu.Data.CustomPayloadMetadata != null)
                    {
                        // The incremented count is only stored when the metadata dictionary
                        // exists; RequeueDataAsync then persists the unit carrying it.
                        tdu.Data.CustomPayloadMetadata[CustomPayloadMetadataKeys.RequeueCountKey] = (++requeueCount).ToString();
                    }
                }

                await RequeueDataAsync(tdu, startTime, ct).ConfigureAwait(false);

                // Requeued units are reported to the client as Waiting, with the reason message.
                await NotifyClientAsync(tdu, transmitter.TransmitterSupport, TransmissionState.Waiting, message, ct).ConfigureAwait(false);
            }

        }

        // Sends the unit once to the Audit transmitter, outside the retry logic, and only logs the
        // result. Without an audit transmitter, the unit proceeds unaudited.
        private async Task TryAuditAsync(TransmissionDataUnit tdu, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var audit = _transmitters.FirstOrDefault(t => t.Key is Transmitter.Audit).Value;

            if (audit == null)
            {
                _log.Warning($"No Audit transmitter found.");
                return;
            }

            try
            {
                var result = await InvokeTransmitterAsync(audit, tdu, ct).ConfigureAwait(false);
                _log.Trace($"Telemetry Audit result: {result.Result} - {result.Message}");
            }
            catch (NotImplementedException)
            {
                _log.Warning($"Failed to audit the data unit {tdu.Id} because auditor does not support the specified transmission data ({tdu.GetType()}).");
            }
        }

        // Dispatches on the unit's generic type to call the matching TransmitDataAsync overload.
        // Any other type, or a transmitter throwing NotImplementedException, becomes an Ignore
        // result, which TryTransmitAsync treats as final and reports as Failed.
        private async Task<ITransmissionResultAction> InvokeTransmitterAsync(ITransmitter transmitter, TransmissionDataUnit dataUnit, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                switch (dataUnit)
                {
                    case TransmissionDataUnit<TransmissionData> tdu:
                        return await transmitter.TransmitDataAsync(tdu, ct).ConfigureAwait(false);

                    case TransmissionDataUnit<AggregateTransmissionData> tdu:
                        return await transmitter.TransmitDataAsync(tdu, ct).ConfigureAwait(false);

                    default:
                        _log.Error($"Invalid data unit type: {dataUnit.GetType()}");
                        return new TransmissionAction.Ignore($"Invalid data unit type: {dataUnit.GetType()}");
                }
            }
            catch (NotImplementedException)
            {
                _log.Warning($"Failed to transmit the data unit {dataUnit.Id} because transmitter does not support the specified transmission data ({dataUnit.GetType()}).");
                return new TransmissionAction.Ignore($"Transmitter does not support the specified transmission data ({dataUnit.GetType()}).");
            }
        }

        // A subscriber with an observer gets a live update through NotifyClientInternalAsync. One
        // without an observer gets the state persisted for later replay by
        // SubscribeToTransmissionUpdatesAsync. With no subscribers, the state is persisted under
        // the client app id inside the data. All per-subscriber tasks run together, and WhenAll
        // rethrows if any fails.
        private async Task NotifyClientAsync(TransmissionDataUnit item, Transmitter transmitter, TransmissionState state,
            string message, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            if (_subscribers.TryGetValue(item.Id, out var subscribers) && subscribers?.Any() == true)
            {
                var notificationTasks = new List<Task>();
                foreach (var clientAppId in subscribers)
                {
                    if (!_observers.TryGetValue(clientAppId, out var observer))
                    {
                        _log.Trace($"{nameof(NotifyClientAsync)} Observer not found for clientId: {clientAppId}");
                        notificationTasks.Add(_dataManager.PersistCurrentNotificationStateAsync(
                            clientAppId,
                            new TransmissionStatus(item.Id, transmitter, state, message, null),
                            ct));
                        continue;
                    }
                    notificationTasks.Add(NotifyClientInternalAsync(
                        clientAppId,
                        new TransmissionStatus(item.Id, transmitter, state, message, null),
                        ct));
                }
                 await Task.WhenAll(notificationTasks).ConfigureAwait(false);
            }
            else
            {
                await _dataManager.PersistCurrentNotificationStateAsync(
                    item.Data.ClientInfo.ClientAppId,
                    new TransmissionStatus(item.Id, transmitter, state, message, null),
                    ct).ConfigureAwait(false);
            }

        }

        // Rebuilds the schedule from startTime using the unit's priority and places the unit in
        // the first bucket with room. RequeueItemAsync persists the chosen bucket time, not the
        // requested start.
        private async Task RequeueDataAsync(TransmissionDataUnit item, DateTimeOffset startTime, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var allowedTransmissionTimes = ComputeTransmissionSchedule(item.Data, startTime);
            var persistedStartTime = AddToQueue(item, allowedTransmissionTimes);

            await _dataManager.RequeueItemAsync(persistedStartTime, item, ct).ConfigureAwait(false);
        }

        // The in-memory state is recorded even when the client has no observer. After OnNext, the
        // state is stored both as notified and as current; the notified copy is what
        // SubscribeToTransmissionUpdatesAsync compares against. ObjectDisposedException drops the
        // observer; other exceptions reach the caller.
        protected virtual async Task NotifyClientInternalAsync(ClientAppId clientId, TransmissionStatus transmissionStatus, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_currentTransmissionState)
            {
                _currentTransmissionState[(clientId, transmissionStatus.Id)] = transmissionStatus.State;
            }

            if (!_observers.TryGetValue(clientId, out var observer))
            {
                return;
            }

            try
            {
                observer.OnNext(transmissionStatus);
                await _dataManager.PersistNotifiedStateAsync(clientId, transmissionStatus, ct).ConfigureAwait(false);
                await _dataManager.PersistCurrentNotificationStateAsync(clientId, transmissionStatus, ct).ConfigureAwait(false);
            }
            catch (ObjectDisposedException)
            {
                _log.Warning($"Remote Observer was disconnected by an external process. Unsubscribing it. Data unit: {transmissionStatus.Id}");
                _observers.Remove(clientId, out _);
            }
        }

        // Endless ascending sequence of bucket boundaries after now. Example: with 15-minute
        // buckets and now at 10:07, elapsed 607 minutes / 15 = 40.47, truncated to 40, gives a
        // start of 10:00. That is not after now, so i starts at 1 and the sequence is 10:15,
        // 10:30, 10:45 and on. Callers must stop it, as First does.
        private IEnumerable<DateTimeOffset> ComputeHighPriorityBuckets(DateTimeOffset now)
        {
            var bucketSize = _transmissionSettings.TimeSpanBucketSize;
            var midnight = now.ToDateOnly().ToLocalMidnight(_timeManager.GetTimeZoneOffset());

            var bucketIndex = (int)((double)(now - midnight).Ticks / bucketSize.Ticks);
            var startTime = midnight + (bucketIndex * bucketSize);

            // A now exactly on a boundary also moves to the next one. If the elapsed ticks are
            // negative, truncation toward zero can put startTime after now, and i then starts at 0
            // so that boundary is kept.
            var i = startTime <= now ? 1 : 0;
            while (true)
            {
                yield return startTime.Add(bucketSize * i++);
            }
            // ReSharper disable once IteratorNeverReturns
        }

        // Keeps only boundaries whose Hour is an allowed upload hour. Example: allowed hours 2 and
        // 3, 30-minute buckets, now 01:10 gives 02:00, 02:30, 03:00, 03:30, then 02:00 the next
        // day. Since the sequence is endless, a search through it only ends if some allowed hour
        // yields a bucket with room.
        private IEnumerable<DateTimeOffset> ComputeNormalPriorityBuckets(DateTimeOffset now)
        {
            // Allowed transmission time in local time
            var hours = _transmissionSettings.AllowedUploadHours;
            return ComputeHighPriorityBuckets(now).Where(x => hours.Contains(x.Hour));
        }

        // Example: with a cap of 100, where 10:15 holds 100 units and 10:30 holds 3, the unit goes
        // to 10:30, and that time is returned for persistence. The lock keeps two concurrent adds
        // from both claiming the last free slot of a bucket.
        private DateTimeOffset AddToQueue(TransmissionDataUnit dataUnit, IEnumerable<DateTimeOffset> allowedTransmissionTimes)
        {
            lock (_queueSync)
            {
                // From the allowed transmission times, select the first entry that queue is not full
                var firstAvailableTransmissionTime = allowedTransmissionTimes
                        .First(t => _dataQueue.CountBucket(t) < _transmissionSettings.BucketMaxTduCount);

                _dataQueue.Enqueue(firstAvailableTransmissionTime, dataUnit);
                _log.Trace($"{nameof(AddToQueue)}: data queued successfully for transmission by {firstAvailableTransmissionTime}: {dataUnit.Id}");

                return firstAvailableTransmissionTime;
            }
        }

        // Example: 1000 queued and LowWatermark 800 gives 200 iterations. The first pass pops and
        // sends one unit per iteration through OnQueueItemAvailableAsync: Realtime first, then
        // High, then Low. Units sent back by that handler or by a failed transmission are requeued
        // and still count. The second pass discards the remaining excess without sending.
        private async Task OffloadDataFromQueueAsync()
        {
            // A zero timeout makes a concurrent trigger return immediately instead of waiting its
            // turn.
            if (!await _offloadSem.WaitAsync(TimeSpan.Zero))
            {
                return;
            }
            // Releases the semaphore on every exit path, including the return inside the second
            // loop.
            using var _ = new Disposable(() => _offloadSem.Release());

            var removeCount = _dataQueue.Count() - _transmissionSettings.LowWatermark;

            static Func<TransmissionDataUnit, bool> HasPriority(Priority p)
            {
                return unit => unit.Data.Configuration.Priority == p;
            }

            // first, execute real-time priority data
            foreach (var iteration in Enumerable.Range(0, removeCount))
            {
                try
                {
                    if (_cts.IsCancellationRequested)
                    {
                        break;
                    }

                    if (_dataQueue.TryPopWhere(HasPriority(Priority.Realtime), out var unit))
                    {
                        _log.Info($"Offloading realtime priority TDU {unit.Item2.Id}");
                        await OnQueueItemAvailableAsync(unit.Item1, unit.Item2).ConfigureAwait(false);
                    }
                    else if (_dataQueue.TryPopWhere(HasPriority(Priority.High), out unit))
                    {
                        _log.Info($"Offloading high priority TDU {unit.Item2.Id}");
                        await OnQueueItemAvailableAsync(unit.Item1, unit.Item2).ConfigureAwait(false);
                    }
                    else if (_dataQueue.TryPopWhere(HasPriority(Priority.Low), out unit))
                    {
                        _log.Info($"Offloading low priority TDU {unit.Item2.Id}");
                        await OnQueueItemAvailableAsync(unit.Item1, unit.Item2).ConfigureAwait(false);
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    _log.Warning($"Failed while offloading data at iteration {iteration}: {e}");
                }
            }

            // And next, drop the remaining data, starting with low priority data
            removeCount = _dataQueue.Count() - _transmissionSettings.LowWatermark;
            // The second pass recomputes the excess and drops Low units first, then High, then
            // Realtime. Dropped units are not removed from the store here.
            foreach (var iteration in Enumerable.Range(0, removeCount))
            {
                try
                {
                    if (_cts.IsCancellationRequested)
                    {
                        return;
                    }

                    if (_dataQueue.TryPopWhere(HasPriority(Priority.Low), out var unit))
                    {
                        _log.Info($"Dropping low priority TDU {unit.Item2.Id}");
                        continue;
                    }
                    if (_dataQueue.TryPopWhere(HasPriority(Priority.High), out unit))
                    {
                        _log.Info($"Dropping high priority TDU {unit.Item2.Id}");
                        continue;
                    }
                    if (_dataQueue.TryPopWhere(HasPriority(Priority.Realtime), out unit))
                    {
                        _log.Info($"Dropping realtime priority TDU {unit.Item2.Id}");
                        continue;
                    }

                    break;
                }
                catch (Exception e)
                {
                    _log.Warning($"Failed while offloading data at iteration {iteration}: {e}");
                }
            }

        }

        // A null state counts as not final, so a unit with no stored state is transmitted.
        private bool IsTransmissionStateFinal(TransmissionState? state)
        {
            return state is TransmissionState.Completed
                    or TransmissionState.Failed
                    or TransmissionState.Cancelled;
        }

        // Taking _semaphoreTryTransmit means a cancel never overlaps a transmission attempt
        // sequence; it waits for one in progress to finish. A final state is returned as it is.
        // Otherwise, the unit leaves the store and the in-memory queue, and Cancelled goes through
        // NotifyClientInternalAsync. Both returned statuses name Transmitter.Bradaza.
        public async Task<TransmissionStatus> CancelTransmissionAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken cancellationToken)
        {
            // Linking with _cts lets Dispose abort the readiness and semaphore waits.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _cts.Token);
            cancellationToken = cts.Token;
            cancellationToken.ThrowIfCancellationRequested();
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

            await _semaphoreTryTransmit.WaitAsync(cancellationToken).ConfigureAwait(false);

            try
            {
                var (state, description, updatedTime) = await _dataManager.GetCurrentNotificationStateAsync(clientAppId, transmissionId, cancellationToken).ConfigureAwait(false);
                if (IsTransmissionStateFinal(state))
                {
                    return new TransmissionStatus(transmissionId, Transmitter.Bradaza, state.Value, description ?? $"Transmission already in '{state.Value}' state.", updatedTime);
                }

                try
                {
                    await _dataManager.RemoveQueueItemAsync(transmissionId, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _log.Warning($"Failed to remove queue item: {ex}");
                }

                _dataQueue.RemoveWhere(d => d.Id == transmissionId);

                var cancellationStatus = new TransmissionStatus(transmissionId, Transmitter.Bradaza, TransmissionState.Cancelled, "Transmission cancelled.", DateTime.UtcNow);
                await NotifyClientInternalAsync(clientAppId, cancellationStatus, cancellationToken).ConfigureAwait(false);

                return cancellationStatus;
            }
            finally
            {
                _semaphoreTryTransmit.Release();
            }
        }
        
        /// <summary>
        /// Gets the number of items currently in the data queue.
        /// </summary>
        /// <returns>The count of items in the data queue.</returns>
        private int GetDataQueueCount()
        {
            return _dataQueue.Count(); // Count all TDUs in the scheduled queue
        }
        // Only yields; the data passes through unchanged.
        private static async Task RedactPrivacyData(BaseTransmissionData dataUnit)
        {
            await Task.Yield();
        }

    }
}
