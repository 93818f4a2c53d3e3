using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using AnalysisManagerPluginInfo = Torritix.TechHub.Common.PluginInformation.Analytics.AnalysisManager;

namespace Torritix.TechHub.Analytics.AnalysisManager;

/// <summary>
/// The Analysis Manager plugin for DTP.
/// </summary>
public partial class AnalysisManager : BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>,
                               IAnalysisManager,
                               IInitializationNotificationSupport,
                               IDatatypeStateManagement
{
    /// <summary>
    /// Executes analysis logic for all requested dates for a datatype. The cache
    /// is checked for every date first; only dates with no cached data hit the
    /// database (in a single batched query) and the analyzer.
    /// </summary>
    private async Task<List<IAnalysisDatatypeItem>> RunMultipleDailyAnalysisAsync(ClientAppId                   clientAppId,
                                                                                  DatatypeId                   datatypeId,
                                                                                  ItemId                       itemId,
                                                                                  DateTimeOffset               fromTime,
                                                                                  DateTimeOffset               toTime,
                                                                                  IEnumerable<DateOnly>        dates,
                                                                                  CancellationToken            ct)
    {
        // bring in our daily analysis task
        using var linkedToken = LinkToken(ct);

        // "today" is taken from the local clock once per call, so a request that spans midnight
        // still treats only the starting day as uncached.
        var today      = DateTimeOffset.Now.ToDateOnly();
        var allResults = new List<IAnalysisDatatypeItem>();

        // lazily resolved on the first cache miss: { date -> rows } for the whole requested
        // range from a single query
        Dictionary<DateOnly, List<IAnalysisDatatypeItem>>? dbResultMap = null;

        // Results are appended in the order of the dates sequence; duplicate dates add their rows
        // twice, and an empty sequence returns an empty list without touching the database.
        foreach (var date in dates)
        {
            IEnumerable<IAnalysisDatatypeItem> dateResult;

            // Today's data can arrive at any moment, so it is never served from or stored in
            // the cache: it is recomputed on every request
            if (date != today)
            {
                // Step 1: check whether data for this date is already cached
                var cacheKey = new CacheKey(datatypeId, date);
                // TimeSpan.MaxValue as the age limit means any cached entry counts, however old;
                // an empty list is treated as a miss and falls through to the database.
                var cached = _datatypeCache.Get(cacheKey, itemId, TimeSpan.MaxValue);
                if (cached.Count > 0)
                {
                    // cache hit — no DB query, no analyzer run, no cache write needed
                    allResults.AddRange(cached);
                    // Every date served to a client, whether from cache or database, records that
                    // client app against the analysis rows; this call logs failures and never
                    // throws.
                    await UpdateAnalysisWithClientAppIdAsync(cached, clientAppId, ct);
                    continue;
                }

                // Step 2: cache miss — load the whole range from the DB in one batched query,
                // grouped by day, then serve this date from the map
                dbResultMap ??= (await _analyticsDm.LoadDailyAnalysisDataAsync(
                        datatypeId, fromTime, toTime, ct)
                    .ToListAsync(ct).ConfigureAwait(false))
                    .GroupBy(i => i.FromTime.ToDateOnly())
                    .ToDictionary(i => i.Key, i => i.ToList());

                // A date present in the map with zero rows is handled like a missing date and
                // falls through to running the analyzer.
                if (dbResultMap.TryGetValue(date, out var dbData) && dbData.Count > 0)
                {
                    // The DB rows cover every item of the datatype; only the requested item's
                    // rows are returned.
                    var itemData = dbData.Where(x => itemId.IsAll || x.ItemId == itemId).ToList();
                    allResults.AddRange(itemData);
                    // populate the cache for future requests
                    if (itemId.IsAll)
                    {
                        // Only results for all items are cached under the datatype/date key; a
                        // filtered itemId result would otherwise be served to later unfiltered
                        // requests.
                        _datatypeCache.Update(cacheKey, dbData.ToList());
                    }
                    await UpdateAnalysisWithClientAppIdAsync(itemData, clientAppId, ct);
                    continue;
                }
            }

            // Step 3b: no cached data and no DB data — run the full analysis flow for today or not computed yet.
            dateResult = await RunDailyAnalysisAsync(clientAppId, datatypeId, itemId, date, linkedToken.Token);
            allResults.AddRange(dateResult);
        }

        return allResults;
    }

    private async Task UpdateAnalysisWithClientAppIdAsync(IEnumerable<IAnalysisDatatypeItem> data,
                                                          ClientAppId clientAppId, CancellationToken ct)
    {
        // The data manager takes a set of app IDs per item, so the single caller ID is wrapped in
        // a one-element array shared by every item.
        ClientAppId[] clientAppIds = [ clientAppId ];

        // best effort: the analysis accounting update must not fail the caller
        try
        {
            await _analyticsDm.UpdateAnalysisWithClientAppIdAsync(
                data.Select(x => new ItemAndAppIds<IAnalysisDatatypeItem>(x, clientAppIds)),
                ct).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // Swallowing here keeps an accounting failure from discarding results that were
            // already loaded successfully.
            _log.Warning(e, $"Failed to update this analysis with {clientAppId} app ID");
        }
    }

    /// <summary>
    /// This method is run asynchronously to load, analyze and store data as part of a GetAnalysis
    /// call. It is run in the background so the caller does not have to wait. It will load
    /// the collected data for the datatype, analyze it with the analyzer, then store
    /// the analysis result using the Data Manager.
    /// </summary>
    private async Task<IEnumerable<IAnalysisDatatypeItem>> RunAnalysisAndUpdateCacheAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        AnalysisType analysisType,
        CacheKey cacheKey,
        CancellationToken ct)
    {
        // Runs on the caller's token, so cancellation stops the analysis before the cache is
        // touched.
        var result = await RunAnalysisInternalAsync(
            clientAppId, datatypeId, itemId, fromTime, toTime, analysisType, ct);

        // store the result for future Cache
        if (itemId.IsAll && result.Any())
        {
            // Empty results are never cached, so a later request retries the analysis instead of
            // being served a cached empty answer.
            _datatypeCache.Update(cacheKey, result.ToList());
        }
        return result;
    }

    /// <summary>
    /// Takes the running-analysis lock of the key. <paramref name="waited"/> tells whether another
    /// run held it, so that the caller may read that run's result from the cache.
    /// </summary>
    private IDisposable AcquireRunningAnalysis(RunningAnalysisKey key, CancellationToken ct, out bool waited)
    {
        if (_runningAnalysesAccess.TryAcquire(key, out IDisposable releaser))
        {
            waited = false;
            return releaser;
        }

        waited = true;
        return _runningAnalysesAccess.Acquire(key, ct);
    }

    /// <summary>
    /// The daily analysis of the cache key's day from the cache, else from the data manager (which
    /// then refreshes the cache when all items were asked for); empty when neither holds it.
    /// </summary>
    private async Task<IEnumerable<IAnalysisDatatypeItem>> GetCachedDailyAnalysisAsync(CacheKey cacheKey, ClientAppId clientAppId, DatatypeId datatypeId,
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
    {
        var cached = _datatypeCache.Get(cacheKey, itemId, TimeSpan.MaxValue);
        if (cached.Count > 0)
        {
            await UpdateAnalysisWithClientAppIdAsync(cached, clientAppId, ct);
            return cached;
        }

        var stored = await GetDailyDataFromDataManagerAsync(datatypeId, itemId, fromTime, toTime, ct);
        if (stored.Count > 0)
        {
            if (itemId.IsAll)
            {
                _datatypeCache.Update(cacheKey, stored);
            }

            await UpdateAnalysisWithClientAppIdAsync(stored, clientAppId, ct);
        }

        return stored;
    }

    /// <summary>
    /// Sets the datatype state
    /// </summary>
    /// <param name="datatypeId">The datatype Id</param>
    /// <param name="state">The new state</param>
    /// <param name="role">The role of the caller. The value is validated against credentials at the time of the REST request</param>
    /// <param name="ct">signals cancellation of this request</param>
    public async Task SetDatatypeStateAsync(DatatypeId datatypeId,
                                            DatatypeState state,
                                            UserRole role,
                                            CancellationToken ct)
    {
        // Both public state calls block until initialization has completed, so states loaded at
        // startup are in place before any read or write.
        await _notificationSupport.WaitForStartAsync(ct);

        await SetDatatypeStateInternalAsync(datatypeId, state, role, ct);
    }

    /// <summary>
    /// Gets the datatype state.
    /// </summary>
    /// <param name="datatypeId">The datatype Id</param>
    /// <param name="ct">signals cancellation of this request</param>
    public async Task<DatatypeState> GetDatatypeStateAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct);

        return await GetDatatypeStateInternalAsync(datatypeId, ct);
    }

    /// <summary>
    /// Plugin hook to return an IAnalysisManager that can be used to manage analysis requests.
    /// </summary>
    /// <returns>
    /// The IAnalysisManager implementation or null. Since this is the Analysis Manager
    /// plugin, this function will return 'this'
    /// </returns>
    protected override IAnalysisManager GetAnalysisManager() => this;

    private async Task SetDatatypeStateInternalAsync(DatatypeId datatypeId,
                                                     DatatypeState state,
                                                     UserRole role, CancellationToken ct)
    {
        // _datatypeStates entries may not exist before the state is loaded (which
        // happens once the collectors are started), use the metadata first to avoid NRE
        if (AvailableDatatypeMetadata == null)
        {
            // Checked before taking the lock because the per-datatype state entries are only
            // created once the metadata has been loaded.
            throw new DtpException("Cannot call SetDatatypeStateAsync before the collectors have been started.");
        }

        // thread safety
        using var _ = await _datatypeStatesAccess.AcquireAsync(datatypeId, ct);

        // Reads the previous state under the same lock that guards the write below, so the check
        // and update are atomic per datatype.
        if (!_datatypeStates.TryGetValue(datatypeId, out var previousState))
        {
            throw new KeyNotFoundException($"Unknown datatype {datatypeId} - it may not have been discovered yet");
        }

#pragma warning disable S1066
        // Any transition into or out of Disabled requires ADMIN; a USER may only move between
        // non-disabled states. Example: Enabled to Disabled by USER throws, Enabled to another
        // enabled state by USER succeeds.
        if (previousState == DatatypeState.Disabled || state == DatatypeState.Disabled)
        {
            if (role != UserRole.Admin)
            {
                throw new ConfigurationException(
                    $"A caller with role {role} cannot change a datatype from/to {DatatypeState.Disabled}");
            }
        }
#pragma warning restore S1066

        // Only admin changes are persisted; non-admin changes live in memory and are lost on
        // restart.
        if (role == UserRole.Admin)
        {
            // admin overrides are persisted so they survive Collector and the API Server restarts
            try
            {
                // Persisting happens before the in-memory update, so a failed or rejected write
                // leaves the in-memory state unchanged and the exception reaches the caller.
                if (!await _analyticsDm.UpdateDatatypeStateAsync(datatypeId, state, ct))
                {
                    throw new DtpException("The admin state change was not persisted to the DB");
                }
            }
            catch (Exception e)
            {
                _log.Error(e, "Failed to persist admin state change");
                throw;
            }
        }

        // The event is raised after the in-memory state has changed, so a handler that reads the
        // state sees the new value.
        _datatypeStates[datatypeId] = state;

        // optional event if anything is watching our datatype states
        if (DatatypeStateChanged != null)
        {
            // Raised while still holding the datatype lock; a handler that calls back into the
            // state methods for the same datatype could wait on that lock.
            await DatatypeStateChanged.SafeInvokeAsync(
                this,
                new DatatypeStateChangedEventArgs(datatypeId, previousState, state));
        }
    }

    /// <summary>
    /// Throws a DisabledDatatypeException if the current state is disabled.
    /// </summary>
    private async Task ThrowIfDisabledDatatypeAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        // The lock is released before the check, so the state may change between this read and the
        // caller's next step.
        var state = await GetDatatypeStateInternalAsync(datatypeId, ct);
        ThrowIfDisabledDatatype(state, datatypeId);
    }

    /// <summary>
    /// Throws a DisabledDatatypeException if the current state is disabled.
    /// </summary>
    private void ThrowIfDisabledDatatype(DatatypeState state, DatatypeId datatypeId)
    {
        if (state == DatatypeState.Disabled)
        {
            throw $"The datatype {datatypeId} is currently disabled ".CreateExceptionAndLog<DisabledDatatypeException>(_log);
        }
    }

    /// <summary>
    /// Gets the datatype state, acquiring the datatype lock.
    /// </summary>
    private async Task<DatatypeState> GetDatatypeStateInternalAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        // thread safety
        using var _ = await _datatypeStatesAccess.AcquireAsync(datatypeId, ct);

        // Unknown datatypes throw rather than returning a default, so callers must treat
        // KeyNotFoundException as "not discovered yet".
        if (!_datatypeStates.TryGetValue(datatypeId, out var state))
        {
            throw new KeyNotFoundException($"Unknown datatype {datatypeId} - it may not have been discovered yet");
        }

        return state;
    }

    /// <summary>
    /// Gets the analyzer plugin for the given datatype metadata from the list of started plugins.
    /// </summary>
    private IAnalyzer? GetAnalysisPlugin(IAnalysisDatatypeMetadata metadata)
    {
        // Matches on plugin GUID; returns null when no started plugin carries the metadata's
        // PluginId.
        return (IAnalyzer?)StartedPlugins.Cast<IAgentPlugin>().FirstOrDefault(p => p.GetAgentPluginInfo().PluginGuid == metadata.PluginId);
    }

    /// <summary>
    /// Checks if the data manager has been initialized.
    /// </summary>
    private void ValidateDataManagerDependency()
    {
        // ensure the _analyticsDm has been initialized
        if (_analyticsDm == null)
        {
            throw new PluginNotReadyException("The Data Manager dependency has not been initialized yet");
        }
    }

    /// <summary>
    /// Loads datatype states from the Analysis database, one per each analysis datatype metadata.
    /// If the datatype state is not found initialize it with its default.
    /// </summary>
    private async Task LoadDatatypeStatesAsync(CancellationToken ct)
    {
        // only do this reload the states once till the plugin is restarted
        if (_loadedStates)
        {
            return;
        }

        ValidateDataManagerDependency();

        // An empty metadata list throws before _loadedStates is set, so the whole load is
        // attempted again on the next call.
        if (!AvailableDatatypeMetadata.Any())
        {
            throw new PluginNotReadyException("The analyzers have not been initialized yet");
        }

        foreach (var metadata in AvailableDatatypeMetadata)
        {
            try
            {

                // Note: Default get initialized with the metadata
                // and Initialized states are not retrieved from the analysis database. Initialized
                // states are only for services.
                // Admin states are retrieved from DB via LoadDatatypeStateAsync.

                // default state for the first time the datatype gets declared/referred
                var storedDefaultState = await _analyticsDm.LoadDatatypeStateAsync(metadata.DatatypeId, ct);
                // An invalid enum value from the store means no state has been saved yet; the
                // metadata default is then inserted and used.
                if (!EnumValidator.IsValid(storedDefaultState))
                {
                    // no state defined yet, insert the default
                    await _analyticsDm.SaveIfNotFoundDatatypeStateAsync(
                        metadata.DatatypeId,
                        metadata.Name,
                        metadata.Version,
                        metadata.DefaultState,
                        ct);
                    storedDefaultState = metadata.DefaultState;
                }

                // locking now at the end to ensure that no client can call
                // SetDatatypeStateAsync before the states have been loaded and applied
                // then re-apply any admin changes

                // we have a placeholder for this datatype, fill it up
                using (await _datatypeStatesAccess.AcquireAsync(metadata.DatatypeId, ct))
                {
                    // The value is written under the per-datatype lock, so a concurrent
                    // SetDatatypeStateAsync for the same datatype cannot interleave with it.
                    _datatypeStates[metadata.DatatypeId] = storedDefaultState;
                }

                // optional event if anything is watching our datatype states
                if (DatatypeStateChanged != null)
                {
                    await DatatypeStateChanged.SafeInvokeAsync(
                        this,
                        new DatatypeStateChangedEventArgs(metadata.DatatypeId, default, storedDefaultState));
                }

                _log.Trace(metadata.DatatypeId, $"{nameof(LoadDatatypeStatesAsync)}: added with state {storedDefaultState}!");
            }
            catch(Exception e)
            {
                // A failure for one datatype is logged and skipped so the others still load; that
                // datatype stays without a state entry, and reads of it throw
                // KeyNotFoundException.
                const string message = "Failed to load the datatype state.";
                _log.Error(metadata.DatatypeId, message)
                    .Debug(metadata.DatatypeId, e, message);
            }
        }

        // Set even when some datatypes failed, so those are not retried until the plugin restarts.
        _loadedStates = true;
    }

    private async Task ApplyConfigurationProfiles(CancellationToken ct)
    {
        try
        {
            // The sync is held for up to five minutes, so concurrent callers wait and then see
            // _profilesApplied instead of applying the profiles twice.
            using var _ = await _profilesSync.SpinAsync(TimeSpan.FromMinutes(5), ct);

            // this function should only run once
            if (_profilesApplied)
            {
                return;
            }

            // the configuration profiles are collected over several functions (from the Configuration Manager DB). That collection takes a while.
            //
            // During that time, the on top of the executable configuration file, plugin specific JSON configuration files must be fetched.
            // These plugin JSON files are included in the Configuration Profiles.
            //
            // Once a plugin has its JSON configuration file, it is asked to load it.

            var datatypeToStateCollection = await GatherDefaultProfileStatesAsync(ct)
                .ConfigureAwait(false);

            // Known configurations are applied before the state loop below, so plugins have their
            // configuration when their datatype states change.
            await ApplyLegacyProfilesAsync(datatypeToStateCollection, ct)
                .ConfigureAwait(false);

            foreach (var (id, (state, clientAppId, metadata)) in datatypeToStateCollection)
            {
                var prefix = $"{(IsUnassignedApp(clientAppId) ? "Default" : clientAppId.ToString())} Configuration Profile:";
                var name = metadata.Name;

                try
                {
                    // Default-profile states are applied as ADMIN, so they are persisted and may
                    // enable or disable a datatype; per-app profiles run as USER and fail on any
                    // Disabled transition, which the catch below logs.
                    await SetDatatypeStateInternalAsync(
                        id,
                        state,
                        IsUnassignedApp(clientAppId) ? UserRole.Admin : UserRole.NonAdmin,
                        ct).ConfigureAwait(false);

                    _log.Info($"{prefix} the {name} datatype was set to {state}");
                }
                catch (Exception e)
                {
                    _log.Error(e, $"{prefix} setting the {name} datatype state to {state}");
                }
            }

            // Not reached when waiting or applying throws, so a later call retries the profiles;
            // individual datatype failures in the loop do not prevent it.
            _profilesApplied = true;
        }
        catch(Exception e)
        {
            _log.Error(e, $"Applying Configuration Profiles");
        }
    }

    /// <inheritdoc />
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <inheritdoc />
    public ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        return _notificationSupport.GetCurrentInitializationStateAsync();
    }

    /// <summary>
    /// From DCF. Do not remove. The saved configuration will not have attributes.
    /// </summary>
    private static readonly AgentPluginInfo _agentPluginInfo = new ()
    {
        PluginName = Name,
        PluginGuid = AnalysisManagerPluginInfo.Guid,
        PluginVersion = "3.5.13.8973",
        PluginDescription = "Manages DTP data analysis.",
        PluginEnabled = true,
        PluginApiVersion = "3.5.13.8973"
    };

    //
    // Since we declared this plugin as Publisher in the DTP plugin attribute,
    // we need to invoke the OnBaseInitialized callback from BaseAggregator.
    //
    private void OnBaseInitialized(InitializationState state)
    {
        // don't try to be smart here, only initialize once. This class is a publisher,
        // so more than one CollectorManager may want to initialize it.
        // SDK will take care of the InitializationState order
        if (_baseInitialized || state != InitializationState.Initialized)
        {
            // Only the first Started notification does any work; other states and repeat
            // notifications are ignored.
            return;
        }

        // Set before the background task runs, so a failure inside that task is not retried by
        // later notifications.
        _baseInitialized = true;

        // this will potentially take a while to load the analytics data types from the plugins. Run it in the background
        _ = Task.Run(async () =>
        {
            try
            {
                // Load Datatype State, Once the Plugins exposes its capabilities through the Rest API,
                // We must provide a state for it and store it in the Dt Analysis DB
                await LoadDatatypeStatesAsync(_tokenSource!.Token);

                // Seed defaults from the Configuration Profiles database. Profile states are declarative
                // ("this should be the state from now on") so they are applied on every restart against the
                // base DataTypeStates - analyzer defaults for all analysis datatypes plus any collection
                // datatypes seeded by the Collector. A datatype whose state file was not deployed keeps its
                // analyzer default. Runtime admin changes are flushed to the Configuration Profiles DB and
                // applied on the next restart.
                if (!_profilesApplied)
                {
                    await ApplyConfigurationProfiles(_tokenSource.Token)
                        .ConfigureAwait(false);
                }

                // Initialization is signalled only when its conditions are met; if they are not,
                // callers waiting in WaitForStartAsync keep waiting.
                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            }
            catch (Exception e)
            {
                _log.Warning(e, $"{nameof(OnBaseInitialized)}: An exception occurred while initializing");
            }
        });
    }

    private bool IsBaseInitialized() => _baseInitialized;
}
