/*
 * Agent-facing half of the collection manager plugin: the constructor wires up the item cache,
 * per-datatype locks, the scheduler, the event-based state manager, the dependency helper and a
 * readiness gate, and the rest handles plugin start and stop and the ICollectionManager entry
 * points. Most public methods first await `_notificationSupport.WaitForStartAsync`, which lets
 * calls through only once every readiness condition listed in the constructor holds. They then
 * pass work to the scheduler, the instrumentation data manager or a private helper. Every
 * on-demand collection goes through `CollectDatatypeHelperAsync`, under a per-datatype reader
 * lock. One cancellation token source is shared: it is passed to the scheduler, linked into
 * collection calls and cancelled on stop.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Instrumentation.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Torritix.TechHub.Sdk.Metadata;
using Path = System.IO.Path;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

/// <summary>
/// Controls the collection of instrumentation data
/// </summary>
[DtpPlugin("{a7036587-de7b-46a5-a946-647c1916408d}",
    "Collection Manager Plugin",
    "Handles routing and scheduling collection requests. This lives in the Instrumentation sub-agent and is exposed to UA.")]
[DtpPublisher]
[PluginRequires(Id = "{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", Version = "3.5.13.8973", AllowDynamicResolving = true)] // Common Platform Services
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973", AllowDynamicResolving = true)]  // Instrumentation Data Manager
[PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0", AllowDynamicResolving = false)]  // Secure File Store
[PublishedInterface(typeof(ICollectionManager))]
[DependencyKnownTypes(typeof(IDataManager), typeof(ISecureFileStorePlugin))]
    public sealed partial class CollectionManager : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>, IAgentPlugin, ICollectionManager, IInitializationNotificationSupport, IDatatypeRestrictions, IMetadataAggregator<ICollectionDatatypeMetadata>, IAdHocCollectionManager
    {
        private const string Name = "Collection Manager Plugin";
        /// <summary>
        /// Log identifier passed to the base constructor; the base class creates `_log` from it, so
        /// `_log` can already be used in the constructor body.
        /// </summary>
        private const string LogId = "CollectManager";
        private const string Description = "Handles routing and scheduling collection requests. This lives in the Instrumentation sub-agent and is exposed to UA.";
        /// <summary>
        /// Created in the constructor and handed to the scheduler; `OnStopPlugin` cancels it,
        /// disposes it and sets it to null, which also cancels collections that linked their caller
        /// token to it.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// One of the readiness conditions that `_notificationSupport` checks before it lets
        /// start-gated calls proceed.
        /// </summary>
        private bool _schedulerInitialized;
        private TimeSpan _retentionDuration;
        /// <summary>
        /// Holds collected items with their row ids, keyed by datatype; the scheduler fills it
        /// through `_updateDatatypeCache`.
        /// </summary>
        private readonly DatatypeAndRowIdCache<ICollectionDatatypeItem, DatatypeId> _datatypeCache;
        /// <summary>
        /// Because the list is Lazy, it is only allocated the first time its `Value` is read.
        /// </summary>
        private readonly Lazy<List<(object Source, DatatypeValueChangedArg Args)>> _earlyDatatypeValueChangedEvents = new(() => new List<(object Source, DatatypeValueChangedArg Args)>());  // Holds events from data managers before this plugin is ready.

        private const string EventAppIdValue = "{682F7AA8-6B26-4CC4-830D-852D199E4FCD}";
        private readonly ClientAppId _eventAppId = new(EventAppIdValue);

        private const string DefaultAppIdValue = "{08343D8F-1CAB-44A5-AE7C-2202DAB86AEB}";
        private readonly ClientAppId _defaultAppId = new(DefaultAppIdValue);

        /// <summary>
        /// These three properties ask `_pluginHelper` for the plugin on every access rather than
        /// caching it, so each can return null until that dependency resolves; the readiness
        /// conditions test exactly these nulls.
        /// </summary>
        private IDataManager _instrumentationDm => _pluginHelper.GetPlugin<IDataManager>();
        private ISecureFileStorePlugin _secureFileStore => _pluginHelper.GetPlugin<ISecureFileStorePlugin>();
        private ICommonPlatformServices _cps => _pluginHelper.GetPlugin<ICommonPlatformServices>();

        /// <summary>
        /// Handed to the Scheduler so its results are written into `_datatypeCache` without the
        /// scheduler holding the cache itself.
        /// </summary>
        private readonly Action<DatatypeId, List<(long RowId, ICollectionDatatypeItem DataItem)>> _updateDatatypeCache;
        private readonly ConcurrentDictionary<CollectionRequestArguments, DateTimeOffset> _collectionDateTimeMap = new();
        private readonly ConcurrentDictionary<DatatypeId, int> _dormantOnDemandCollectionRefCount = new(); 

        private readonly object _schedulerInitializationSync = new();
        private readonly Dictionary<DatatypeId, bool> _defaultsSubmitted;  // Keeps track if we've submitted default collection requests yet.
        private readonly PluginDependencyHelper _pluginHelper;
        private readonly InitializationNotificationSupport _notificationSupport;
        private bool _baseInitialized;

        // Collection Restrictions
        private DatatypeCollectionRestrictions _datatypeCollectionRestrictions;

        // State Related
        private readonly AdminDatatypeStateWatcher<ICollectionDatatypeMetadata> _stateWatcher;
        /// <summary>
        /// `_datatypeStatesAccess` gives each datatype its own reader-writer lock; a collection
        /// holds the reader side for its datatype for the whole request, including the final state
        /// check in its finally block.
        /// </summary>
        private readonly AsyncSpinLock _profilesSync = new();
        private readonly KeyedReaderWriterLock<DatatypeId> _datatypeStatesAccess;
        private readonly IAdHocCollectionManager _adHocCollectionManager;
        private bool _profilesApplied;

        /// <summary>
        /// Internal and not readonly, because `OnStopPlugin` disposes it and sets it to null.
        /// </summary>
        internal EventBasedDatatypeStateManager _eventBasedDatatypeStateManager;
        private IScheduler _scheduler;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="agent">The agent that is loading us.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Agent may be needed in the future.")]
        public CollectionManager(IAgent agent) : base(LogId, PluginLoadBehavior.AbsolutelyRequired)
        {
            // Built before `_updateDatatypeCache` so the delegate has a cache to write to once the
            // scheduler starts calling it.
            _datatypeCache = new DatatypeAndRowIdCache<ICollectionDatatypeItem, DatatypeId>(_log);
            _updateDatatypeCache = (datatypeId, items) =>
            {
                _datatypeCache?.Update(datatypeId, items);
            };
            _datatypeStatesAccess = new KeyedReaderWriterLock<DatatypeId>(_log);
            _tokenSource = new CancellationTokenSource();

            // Each lambda is one readiness condition and reads its field only when evaluated, so
            // the gate sees the current state rather than the state at construction. The
            // dependency, scheduler and restriction checks all have to be true at the same time.
            _notificationSupport = new InitializationNotificationSupport(this, _log, () => _baseInitialized,
                () => _instrumentationDm != null, () => _secureFileStore != null, 
                () => _cps != null, () => AvailableDatatypeMetadata != null, 
                () => _scheduler != null, () => _schedulerInitialized, () => _datatypeCollectionRestrictions != null);
            // Re-raises readiness notifications from the helper as this plugin's own
            // `InitializationStateNotification` event.
            _notificationSupport.InitializationStateNotification += (s,e) => { InitializationStateNotification.SafeInvoke(s, e); };

            // The scheduler shares the plugin's cancellation token, so cancelling `_tokenSource`
            // on stop also reaches scheduled work.
            _scheduler = new Scheduler(_log, _updateDatatypeCache, _tokenSource.Token);
            _eventBasedDatatypeStateManager = new(_log, this);
            _defaultsSubmitted = new Dictionary<DatatypeId, bool>();

            // The callback returns early for any state other than Ready. For a Ready notification
            // it starts the data-manager handler and re-checks readiness, so the gate can open as
            // soon as the last dependency arrives.
            _pluginHelper = new PluginDependencyHelper(_agent, _log,
                [typeof(IDataManager), typeof(ISecureFileStorePlugin), typeof(ICommonPlatformServices)],
                e =>
                {
                    if (e.CurrentState != InitializationState.Ready) return;
                    // Started without being awaited, so readiness may be signalled below before
                    // this handler has finished, and its exceptions are not observed here.
                    Task.Run(async () => await OnInstrumentationDataManagerInitializedAsync());
                    
                    // Signals only when every condition holds; if another condition is still
                    // false, readiness waits for a later notification.
                    if (_notificationSupport.InitializationConditionsMet())
                    {
                        _notificationSupport.SignalInitialization();
                    }
                });

            // The ad hoc manager gets its own log source and a restriction checker, and holds a
            // reference back to this plugin.
            _adHocCollectionManager = new AdHocCollection.AdHocCollectionManager(DtpLog.Create("AdHocColMgr"), this, new AdHocCollectionDatatypeRestrictionChecker());

            // Profile restoration also runs fire-and-forget from the constructor, so it overlaps
            // with dependency resolution.
            Task.Run(async () => { await RestoreProfileRequestsAsync(); });

            // Watches a registry location made by joining the product key name, or the fixed
            // default path when that name is null, with "CollectionDatatypeState"; "Set" is passed
            // as the value name.
            _stateWatcher = new AdminDatatypeStateWatcher<ICollectionDatatypeMetadata>(
                this,
                Path.Join(AgentInstance.Current.RegKeyAppProduct?.Name ?? @"HKLM:\SOFTWARE\Torritix\DTP.Instrumentation.SubAgent", "CollectionDatatypeState"),
                "Set",
                _log);
        }

        /// <inheritdoc/>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return new AgentPluginInfo
            {
                PluginName = Name,
                PluginGuid = global::Torritix.TechHub.Common.PluginInformation.Instrumentation.CollectionManager.Guid,
                PluginVersion = "3.5.13.8973",
                PluginDescription = Description,
                PluginEnabled = true,
                PluginApiVersion = "3.5.13.8973"
            };
        }

        /// <inheritdoc/>
        public void OnStartPlugin()
        {
            _log?.Trace("Starting CollectionManager...");
            // The Disposable runs when the method returns. Because `WaitForCompletionAsync` is
            // discarded rather than awaited, "Started" is logged right away, not when that task
            // completes.
            using var logger = new Disposable(() => _log?.Trace("Started CollectionManager"));
            _ = WaitForCompletionAsync();
        }

        /// <inheritdoc/>
        public void OnStopPlugin()
        {
            _log?.Trace("Stopping CollectionManager...");
            using var disposable = new Disposable(() => _log?.Trace("Stopped CollectionManager"), _log);

            // Teardown order: watchers and the state manager first, then the token is cancelled so
            // in-flight collections and scheduled work can unwind, and only then are the lock and
            // the scheduler disposed.
            _stateWatcher?.Dispose();
            _eventBasedDatatypeStateManager.Dispose();
            _eventBasedDatatypeStateManager = null;
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
            _datatypeStatesAccess.Dispose();
            _scheduler?.Stop();
            _scheduler?.Dispose();
            _scheduler = null;
        }

        /// <inheritdoc />
        public event EventHandler<DatatypeStateChangedEventArgs> DatatypeStateChanged;

        #region ICollectionManager interface implementation

        /// <inheritdoc/>
        public async Task<List<ICollectionDatatypeItem>> CollectDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId,
            ItemId itemId, TimeSpan maximumAge, CancellationToken cancellationToken)
        {
            // Either the caller's token or a plugin stop cancels `ct`; the linked source is
            // disposed when the method returns.
            using var linkedToken = _tokenSource.LinkToken(cancellationToken);
            var ct = linkedToken.Token;
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            // Row ids are dropped here; callers that need them use
            // `CollectDatatypeAndRowIdsAsync`.
            return (await CollectDatatypeHelperAsync(clientAppId, datatypeId, itemId, maximumAge, ct).ConfigureAwait(false))
                .Select(o=>o.DataItem).ToList();
        }

        /// <inheritdoc/>
        public async Task<List<(long RowId, ICollectionDatatypeItem DataItem)>> CollectDatatypeAndRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
            CancellationToken cancellationToken)
        {
            using var linkedToken = _tokenSource.LinkToken(cancellationToken);
            var ct = linkedToken.Token;
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            // `TimeSpan.Zero` skips the reuse of recent results in the helper, so this path never
            // returns cached items.
            return await CollectDatatypeHelperAsync(clientAppId, datatypeId, itemId, TimeSpan.Zero, ct).ConfigureAwait(false);
        }

        private async Task<List<(long RowId, ICollectionDatatypeItem DataItem)>> CollectDatatypeHelperAsync(ClientAppId clientAppId, DatatypeId datatypeId,
            ItemId itemId, TimeSpan maximumAge, CancellationToken ct)
        {
            // Restrictions are checked before any lock is taken, so a blocked datatype fails fast;
            // `_datatypeCollectionRestrictions` is non-null here because it is a readiness
            // condition.
            if (_datatypeCollectionRestrictions.IsBlocked(datatypeId))
            {
                throw new DatatypeCollectionRestrictionException($"{DatatypeNameResolver.GetName(datatypeId)} is currently blocked)");
            }

            // Held until the method exits, including the finally block, so the state read below
            // stays valid for the whole request.
            using var readerLock = await _datatypeStatesAccess.AcquireReaderAsync(datatypeId, ct);

            // The state is read once and the same value is passed to both
            // `CheckDatatypeStateChangeAsync` calls below.
            var datatypeState = _scheduler.GetDatatypeState(datatypeId);
            if (datatypeState == DatatypeState.Disabled)
            {
                throw $"{clientAppId} attempted to request the disabled {datatypeId} datatype."
                    .CreateExceptionAndLog<DisabledDatatypeException>(_log);
            }

            // Give priority to datatype requests based on the client-specified maximum age of the data---
            if (maximumAge != TimeSpan.Zero)
            {
                // When the lookup returns non-null, those items are returned without a new
                // collection; null falls through to a fresh collection. For example, a zero
                // `maximumAge` never reaches this lookup.
                var result = TryGetMostRecentDatatypeItems(datatypeId, maximumAge, true);
                if (result != null) return result;
            }

            // if we didn't give back data in the above "if" interval statement, then check and warn the caller if the interval was too 
            // short. Only "On Collection" datatypes need to be checked.
            var isTooFrequent = ( await GetCollectionTriggerAsync(datatypeId, ct) == CollectionTrigger.OnCollection)
                    && await IsCollectionTooFrequentAsync(clientAppId, datatypeId, itemId, ct);
            // The `&&` short-circuits, so `IsCollectionTooFrequentAsync` runs only for datatypes
            // whose trigger is OnCollection; other triggers are never rejected as too frequent.
            if (isTooFrequent)
            {
                throw new DisallowedIntervalException($"Collection Interval is too short. clientAppId: {clientAppId} | datatype: {DatatypeNameResolver.GetName(datatypeId)} | itemId: {itemId}");
            }

            // The request is built only after every rejection check has passed, so a rejected call
            // creates nothing that needs `Stop`.
            var request = new CollectionRequest(this, new CollectionRequestData(clientAppId, datatypeId, itemId));

            try
            {
                // State changes are checked before fulfilment and again in the finally block with
                // the extra flag, so the second check runs even when fulfilment throws or is
                // cancelled.
                await _eventBasedDatatypeStateManager.CheckDatatypeStateChangeAsync(readerLock, datatypeState, request);

                _log.Trace(request.DatatypeMetadata.DatatypeId, $"{nameof(CollectDatatypeAsync)}: about to fulfill the {request.ClientAppId} client request.");
                return await request.FulfillAsync(ct);
            }
            finally
            {
                // Stopped before the final state check, so that check sees this request as
                // finished.
                request.Stop();
                await _eventBasedDatatypeStateManager.CheckDatatypeStateChangeAsync(readerLock, datatypeState, request, true);
            }
        }

        /// <inheritdoc/>
        public async Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            await SetDatatypeStateInternalAsync(datatypeId, state, role, ct);
        }

        /// <inheritdoc/>
        public async Task<DatatypeState> GetDatatypeStateAsync(DatatypeId datatypeId, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            // Reads the scheduler's current state directly, without taking the per-datatype lock.
            return _scheduler.GetDatatypeState(datatypeId);
        }

        /// <inheritdoc/>
        public async Task<List<ICollectionDatatypeItem>> CollectDatatypeUsingDefaultAgeAsync(ClientAppId clientAppId,
            DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
            => await CollectDatatypeAsync(clientAppId, datatypeId, itemId, await GetDefaultCollectionCacheAgeAsync(datatypeId, ct), ct);

        /// <inheritdoc/>
        public async Task<CollectionRequestId> RegisterCollectionRequestAsync(CollectionRequestData collectionRequest, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken);
            // Store persists the request through the data manager; `SubmitCollectionRequestAsync`
            // differs only by passing DoNotStore.
            return await RegisterCollectionRequestInternalAsync(collectionRequest, DatabaseBehavior.Store, cancellationToken);
        }

        /// <inheritdoc/>
        public async Task<CollectionRequestId> SubmitCollectionRequestAsync(CollectionRequestData collectionRequest, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken);
            return await RegisterCollectionRequestInternalAsync(collectionRequest, DatabaseBehavior.DoNotStore, cancellationToken);
        }

        /// <inheritdoc/>
        public ValueTask<List<CollectionRequestId>> GetActiveCollectionRequestIdsAsync(DatatypeId datatypeId, CancellationToken cancellationToken)
        {
            // Unlike most entry points, this method and the next do not wait for readiness and
            // answer synchronously from the scheduler.
            return ValueTask.FromResult(_scheduler.GetActiveCollectionRequestIds(datatypeId));
        }

        /// <inheritdoc/>
        public ValueTask<CollectionRequestId> GetActiveCollectionRequestIdAsync(DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
        {
            return ValueTask.FromResult(_scheduler.GetActiveCollectionRequestId(datatypeId, itemId));
        }

        /// <inheritdoc/>
        public async Task RemoveProfileRequestsAsync(IEnumerable<DatatypeId> datatypeIds, ProfileId profileId, CancellationToken cancellationToken)
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken);
            
            // Every datatype is attempted even if an earlier one fails; failures are collected and
            // reported together afterwards.
            var aggregator = new ExceptionAggregator();
            foreach (var datatypeId in datatypeIds)
            {
                await aggregator.ExecuteAsync(async () =>
                {
                    // The profile id's string form is used as the client app id, and `ItemId.All`
                    // removes that profile's requests for every item of the datatype.
                    await _scheduler.RemoveRequestsAsync(new(profileId.ToString()), datatypeId, ItemId.All, cancellationToken);
                    _log.Trace($"Removed profile {profileId} request for datatype {datatypeId}");
                });
            }
            
            aggregator.ThrowIfExceptionsPresent("Failed to remove requests for some datatypes");
        }
        
        /// <inheritdoc/>
        public async Task CancelAllClientRequestsAsync(ClientAppId clientAppId, CancellationToken cancellationToken) 
        {
            await _notificationSupport.WaitForStartAsync(cancellationToken);

            try
            {
                var aggregator = new ExceptionAggregator();
                // For each of the client's requests, the database row is removed first and then
                // the scheduler entry.
                foreach (var request in _scheduler.GetAllClientRequests(clientAppId, cancellationToken))
                {
                    await aggregator.ExecuteAsync(async () =>
                    {
                        try
                        {
                            await _instrumentationDm.RemoveCollectionRequestsAsync(request.DatatypeId, request.ClientAppId, request.ItemId, cancellationToken);
                        }
                        catch (NoRecordsDeletedException)
                        {
                            // A missing database row is only logged as a warning, so the scheduler
                            // entry is still removed.
                            _log.Warning(request.DatatypeId, $"No client request {(request.ItemId.IsSpecific ? $"for item \"{request.ItemId}\"" : "")} by client {clientAppId} was found in the database");
                        }

                        await _scheduler.RemoveRequestByIdAsync(request.RequestId, cancellationToken);
                        _log.Trace($"Successfully removed request {request.RequestId} from the scheduler");
                    });
                }
            
                // Raised only after every request has been attempted.
                aggregator.ThrowIfExceptionsPresent("Failures occurred while removing all client requests");
            }
            catch( Exception e) when(e is not AggregateException)
            {
                // The filter lets AggregateException pass through unchanged; any other exception
                // from the loop is logged and wrapped in one, so callers always see the
                // AggregateException type.
                _log.Error("Failed to cancel requests by client").Debug(e, $"Failed to cancel requests by client {clientAppId}");
                throw new AggregateException("Failed to cancel requests by client", e);
            }
        }
        #endregion
    }
