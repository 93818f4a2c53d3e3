/*
 * Runs the alert plugin: it checks requests, tracks subscriptions and per-datatype state, and
 * hands alert runs to RunComputedAlertInternalAsync or RunDailyAlertInternalAsync. The constructor
 * sets four startup conditions: the analysis manager is present, the streaming plugin is present,
 * datatypes are subscribed and datatype states are loaded. When the required plugins become
 * available, a background task works through these steps in order, skipping any step whose flag is
 * already set. Each public Run method links the caller's token to the plugin's own, waits for the
 * startup signal and rejects disabled datatypes before running the alert. Shared dictionaries are
 * guarded per key by KeyedSemaphore, or as a whole by SemaphoreSlim or AsyncSpinLock.
 */
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Newtonsoft.Json;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Metadata;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.AlertManager
{
    [DtpPlugin("{9db632b8-6544-4bff-bc05-786db0b30f8f}", "Alert Manager Plugin", "Manages DTP alerts.")]
    [DtpPublisher]
    [PublishedInterface(typeof(IAlertManager))]
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAgentPlugin, IFrameworkPlugin, IAlertManager, IMetadataAggregator<IAlertDatatypeMetadata>, IInitializationNotificationSupport, IDatatypeStateManagement
    {
        private const string Name = "Alert Manager Plugin";
        /// <summary>
        /// Passed to the base constructor as the log identifier.
        /// </summary>
        private const string LogId = "AlertManager";
        private const string Description = "Manages DTP alerts.";

        #region Request/Subscription state

        private readonly DatatypeCache<IAlertDatatypeItem, CacheKey> _datatypeCache;

        /// <summary>
        /// Lists custom alert requests per subscription key; KeyedSemaphore locks one key at a
        /// time, so requests for different keys do not block each other.
        /// </summary>
        private readonly Dictionary<SubscriptionKey, List<CustomAlertRequest>> _customAlertRequests = new Dictionary<SubscriptionKey, List<CustomAlertRequest>>();
        private readonly KeyedSemaphore<SubscriptionKey> _customAlertRequestsAccess = new KeyedSemaphore<SubscriptionKey>();

        /// <summary>
        /// Maps each subscription key to its observers, one per client application, so a client
        /// holds at most one observer per key.
        /// </summary>
        private readonly Dictionary<SubscriptionKey, Dictionary<ClientAppId, ObserverAndParameters>> _observers = new Dictionary<SubscriptionKey, Dictionary<ClientAppId, ObserverAndParameters>>();
        /// <summary>
        /// One semaphore of count 1 guards the whole observer map, unlike the per-key locks above.
        /// </summary>
        private readonly SemaphoreSlim _observersAccess = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Serialises work per running-alert key, while different keys can proceed at the same
        /// time.
        /// </summary>
        private readonly KeyedSemaphore<RunningAlertKey> _runningAlertsAccess = new KeyedSemaphore<RunningAlertKey>();

        #endregion

        #region Subscription state

        private readonly List<DatatypeSubscriptionId> _subscriptions = new();
        private readonly AsyncSpinLock _subscriptionSync = new();

        #endregion

        #region Datatype state

        private readonly Dictionary<DatatypeId, DatatypeState> _datatypeStates = new();
        private readonly KeyedSemaphore<DatatypeId> _datatypeStatesAccess = new();
        private readonly AsyncSpinLock _datatypeLoadSync = new();

        public event EventHandler<DatatypeStateChangedEventArgs>? DatatypeStateChanged;

        #endregion

        #region Plugin lifecycle state

        private readonly InitializationNotificationSupport _notificationSupport;
        private readonly PluginDependencyHelper _pluginHelper;

        /// <summary>
        /// Each flag lets the availability callback skip a completed step when the callback runs
        /// again; _subscribed and _datatypesLoaded are also startup conditions.
        /// </summary>
        private bool _baseInitialized;
        private bool _subscribed;
        private volatile bool _datatypesLoaded = false;

        private volatile bool _customAlertsLoaded = false;
        private readonly AsyncSpinLock _customAlertsSync = new AsyncSpinLock();

        private volatile bool _profilesApplied = false;
        private readonly AsyncSpinLock _profilesSync = new AsyncSpinLock();

        private readonly AdminDatatypeStateWatcher<IAlertDatatypeMetadata> _stateWatcher;
        internal RealtimeAlertDatatypeStateManager _realtimeAlertDatatypeStateManager;

        private readonly ClientAppId _defaultAppId = new ClientAppId("{ef49f010-23d3-4ce6-9cfc-2921c82b8500}");

        /// <summary>
        /// Derived by ApplicationContracts from the application name rather than written as a fixed
        /// GUID like _defaultAppId.
        /// </summary>
        public readonly ClientAppId _orchestratorAppId = ApplicationContracts.ApplicationGuid("DTMOrchestrator");

        #endregion

        #region Default state

        /// <summary>
        /// Records per datatype whether its defaults were submitted; a missing key reads as not
        /// submitted.
        /// </summary>
        private readonly Dictionary<DatatypeId, bool> _defaultsSubmitted = new Dictionary<DatatypeId, bool>();

        #endregion

        #region Initialization/Shutdown

        public AlertManager(IAgent agent)
            : base(LogId)
        {
            // All four delegates must return true before InitializationConditionsMet succeeds, so
            // public calls block in WaitForStartAsync until both plugins are present and datatype
            // data is ready.
            _notificationSupport = new InitializationNotificationSupport(this, _log, new List<Func<bool>>{
                () => _analysisManager != null,
                () => _streaming != null,
                () => _subscribed,
                () => _datatypesLoaded
            });

            // Forwards the helper's notifications through this plugin's own event, using
            // SafeInvoke.
            _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

            // Watches for both listed plugin types; the callback queues the startup chain in the
            // background, then checks the startup conditions at once.
            _pluginHelper = new PluginDependencyHelper(_agent, _log,
                new[]{
                    typeof(IAnalysisManager),
                    typeof(IPrivateDataStreamingSupport)
                 },
                (e) =>
                {
                // Runs on the thread pool so the dependency callback returns at once; _tokenSource
                // cancels the chain when the plugin stops.
                Task.Run(async () =>
                {
                    try
                    {
                        if (!_subscribed)
                        {
                            // Subscribing comes before loading states, so the _subscribed
                            // condition is set before the load finishes.
                            await SubscribeToDatatypesAsync();
                        }

                        if (!_datatypesLoaded)
                        {
                            await LoadDatatypeStatesAsync(_tokenSource.Token);
                        }

                        //Notify of Initialization once we have all the data a datatype specific plugin needs to use
                        if (_notificationSupport.InitializationConditionsMet())
                        {
                            _notificationSupport.SignalInitialization();
                        }

                        // Profiles, custom alerts and cleanup come after the startup signal, so
                        // calls released by WaitForStartAsync can run before these steps finish.
                        if (!_profilesApplied)
                        {
                            await ApplyConfigurationProfiles(_tokenSource.Token).ConfigureAwait(false);
                        }

                        if (!_customAlertsLoaded)
                        {
                            await LoadCustomAlertsAsync(_tokenSource.Token);
                        }

                        // RemoveExpiredAlertSubscriptionAsync sets this flag as its first step, so
                        // this path tries cleanup once even when the attempt fails.
                        if (!_cleanupAlertSubscriptionTable)
                        {
                            await RemoveExpiredAlertSubscriptionAsync(null, _tokenSource.Token).ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure stops the rest of the chain; steps whose flags stay false run
                        // again on the next availability callback.
                        _log.Warning($"An unexpected exception occurred while responding to plugin availability: {ex}");
                    }
                }, _tokenSource.Token);

                    // Covers the case where an earlier run already met every condition, so the
                    // signal does not wait for the queued task.
                    if (_notificationSupport.InitializationConditionsMet())
                    {
                        _notificationSupport.SignalInitialization();
                    }
                });

            Task.Run(async () => await StartupRoutine());
            _datatypeCache = new DatatypeCache<IAlertDatatypeItem, CacheKey>(_log);
            // The state path joins the product's registry key name, or the fixed fallback when
            // that name is null, with "AlertDatatypeState".
            _stateWatcher = new(this, Path.Join((AgentInstance.Current.RegKeyAppProduct?.Name ?? "HKLM:\\SOFTWARE\\Torritix\\DTP.Analytics.SubAgent"), "AlertDatatypeState"), "Set", _log);

            _realtimeAlertDatatypeStateManager = new RealtimeAlertDatatypeStateManager(_log, this);
        }

        /// <summary>
        /// A subscription expires when Received + Duration is earlier than now; for example,
        /// received at 10:00 with a duration of 30 minutes, it is removed at 10:31. Subscriptions
        /// with Timeout.InfiniteTimeSpan never expire.
        /// </summary>
        private async Task RemoveExpiredAlertSubscriptionAsync(ClientAppId? clientAppId, CancellationToken token)
        {
            _cleanupAlertSubscriptionTable = true;
            try
            {
                // Startup passes null for clientAppId, and the same value is passed on to each
                // unsubscribe call.
                var subscriptions = await RetrieveSubscriptionsRequestsForClientAsync(clientAppId, token).ConfigureAwait(false);

                var now = DateTime.UtcNow;
                foreach (var subscription in subscriptions.Where(x => x.Duration != Timeout.InfiniteTimeSpan && x.Received + x.Duration < now))
                {
                    // Stored parameters are JSON text, turned back into the datatype's
                    // AlertParametersType from its metadata; a null string stays null.
                    await UnsubscribeFromAlertsInternalAsync(clientAppId, subscription.DatatypeId, subscription.ItemId,
                        subscription.Parameters == null ? null : (IAlertParameters)JsonConvert.DeserializeObject(subscription.Parameters, GetMetadata(subscription.DatatypeId).AlertParametersType), token).ConfigureAwait(false);
                    _log.Debug($"Removed expired alert subscription {subscription.DatatypeId} {subscription.ItemId}");
                }
            }
            catch (Exception ex)
            {
                // One failure ends the loop, so any expired subscriptions not yet reached stay in
                // place.
                _log.Warning($"Failed to remove expired alert subscription: {ex}");
            }
        }

        public AgentPluginInfo GetAgentPluginInfo()
        {
            return _agentPluginInfo;
        }

        public void OnStartPlugin()
        {
            _log?.Trace("Starting...");
            // The using block calls the Disposable's action in a finally, so "Started." is logged
            // even when OnStart throws.
            using (var d = new Disposable(() => _log?.Trace("Started."), _log))
            {
                OnStart();
            }
        }

        public void OnStopPlugin()
        {
            _log?.Trace("Stopping...");
            using (var d = new Disposable(() => _log?.Trace("Stopped."), _log))
            {
                // The watcher and the realtime state manager are disposed before unsubscribing and
                // calling OnStop; the manager field is then set to null.
                _stateWatcher?.Dispose();
                _realtimeAlertDatatypeStateManager.Dispose();
                _realtimeAlertDatatypeStateManager = null;

                UnsubscribeFromDatatypes();
                OnStop();
            }
        }

        #endregion

        #region Helpers

        private void Log(Performance p, string timedData)
        {
            // The time is shown as hours, minutes, seconds and milliseconds; 1.5 seconds prints as
            // "00:00:01.500".
            _log.Trace($"{timedData} took : {p.ExecutionTimeSpan:hh\\:mm\\:ss\\.fff}");
        }

        private IAnalysisManager? _analysisManager
        {
            get
            {
                // Looked up on every access, so it stays null until the helper reports the plugin
                // available and can become null again.
                return _pluginHelper.GetPlugin<IAnalysisManager>();
            }
        }

        private IPrivateDataStreamingSupport? _streaming
        {
            get
            {
                return _pluginHelper.GetPlugin<IPrivateDataStreamingSupport>();
            }
        }

        #endregion

        #region IAlertManager

        /// <summary>
        /// Runs the alert identified by clientAppId, datatypeId, itemId and parameters and returns all matching alert items immediately.
        /// The alert executes in the time span of fromTime to toTime. 
        /// Use this if the alert condition parameters are user-defined.
        /// </summary>
        public async Task<IEnumerable<IAlertDatatypeItem>> RunCustomAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters parameters, CancellationToken ct)
        {
            // The linked source ends the call when either the caller or the plugin cancels, and it
            // is disposed when the method returns.
            using var myTokenSource = LinkToken(ct);
            ct = myTokenSource.Token;
            // Blocks until the startup signal, or throws when ct is cancelled first.
            await _notificationSupport.WaitForStartAsync(ct);
            ThrowIfDisabledDatatype(datatypeId);
            // The time range is checked before any metadata lookup or alert work.
            ValidateTimeParameters(fromTime, toTime, _log);
            return await RunComputedAlertInternalAsync(clientAppId, GetMetadata(datatypeId), itemId, fromTime, toTime, parameters, AlertParameterType.CustomParameters, ComputedAlertType.CustomPeriod, ct);
        }

        /// <summary>
        /// Runs the alert identified by clientAppId, datatypeId, itemId and return all matching alert items immediately.
        /// The alert executes in the time span of fromTime to toTime. 
        /// Use this if the alert does not have user-definable parameters.
        /// </summary>
        public async Task<IEnumerable<IAlertDatatypeItem>> RunDefaultAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
        {
            using var myTokenSource = LinkToken(ct);
            ct = myTokenSource.Token;
            await _notificationSupport.WaitForStartAsync(ct);
            ThrowIfDisabledDatatype(datatypeId);
            ValidateTimeParameters(fromTime, toTime, _log);
            var metadata = GetMetadata(datatypeId);
            // Same path as RunCustomAlertAsync, but the parameters come from the datatype's
            // metadata and are marked as DefaultParameters.
            return await RunComputedAlertInternalAsync(clientAppId, metadata, itemId, fromTime, toTime, metadata.DefaultAlertParameters, AlertParameterType.DefaultParameters, ComputedAlertType.CustomPeriod, ct);
        }

        /// <summary>
        /// Runs the daily alert identified by clientAppId, datatypeId, itemId and parameters for alertDate and returns the matching alert items immediately. 
        /// Use this if the alert condition parameters are user-defined.
        /// </summary>
        public async Task<IEnumerable<IAlertDatatypeItem>> RunCustomDailyAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly alertDate, IAlertParameters parameters, CancellationToken ct)
        {
            using var myTokenSource = LinkToken(ct);
            ct = myTokenSource.Token;
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            ThrowIfDisabledDatatype(datatypeId);
            // No time-range check here; the daily path takes a single date rather than a from/to
            // pair.
            return await RunDailyAlertInternalAsync(clientAppId, datatypeId, itemId, alertDate, parameters, AlertParameterType.CustomParameters, ComputedAlertType.Daily, ct);
        }

        /// <summary>
        /// Runs the daily alert identified by clientAppId, datatypeId, itemId for alertDate and returns the matching alert items immediately. 
        /// Use this if the alert does not have user-definable parameters.
        /// </summary>
        public async Task<IEnumerable<IAlertDatatypeItem>> RunDefaultDailyAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly alertDate, CancellationToken ct)
        {
            using var myTokenSource = LinkToken(ct);
            ct = myTokenSource.Token;
            await _notificationSupport.WaitForStartAsync(ct);
            ThrowIfDisabledDatatype(datatypeId);
            var metadata = GetMetadata(datatypeId);
            // Default parameters come from the datatype metadata, so only the date varies between
            // calls for the same item.
            return await RunDailyAlertInternalAsync(clientAppId, datatypeId, itemId, alertDate, metadata.DefaultAlertParameters, AlertParameterType.DefaultParameters, ComputedAlertType.Daily, ct);
        }
        #endregion IAlertManager

        /// <summary>
        /// Set to true when expired-subscription cleanup starts; the availability callback reads it
        /// to decide whether to start cleanup.
        /// </summary>
        private bool _cleanupAlertSubscriptionTable;
    }
}
