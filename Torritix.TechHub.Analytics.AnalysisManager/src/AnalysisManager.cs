/*
 * Serves daily, weekly, monthly and custom analysis requests for a datatype and item over a time
 * range, once initialization has completed and the datatype is confirmed enabled. Each request
 * waits on the initialization notifier built in the constructor, links its cancellation token and
 * turns its dates into local day boundaries. It then either runs an analysis or, for daily
 * requests, may reuse a cached result. Concurrent requests for the same datatype, item, analysis
 * type and period are serialized through a keyed semaphore, taking the item-specific key before
 * the all-items key, and daily, weekly and monthly failures are logged and turned into an empty
 * result.
 */
using System.Collections.Generic;
using System.Linq;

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
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Metadata;

using IDataManager = Torritix.TechHub.Instrumentation.IDataManager;
using IAnalyticsDataManager = Torritix.TechHub.Analytics.IDataManager;

namespace Torritix.TechHub.Analytics.AnalysisManager
{
    #pragma warning disable CS0473
    [DtpPlugin("{c7be32e6-670a-4e0d-8752-c895859bbe0b}", Name, Description)]
    [DtpPublisher]
    [PluginRequires(Id = "{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [PluginRequires(Id = "{a7036587-de7b-46a5-a946-647c1916408d}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [PluginRequires(Id = "{7655467a-8988-4e0b-879a-db79ca2d6c4a}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
    [DependencyKnownTypes(typeof(IDataManager), typeof(ICollectionManager))]
    public partial class AnalysisManager :
        BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>,
        IAnalysisManager,
        IDatatypeStateManagement
    {
        /// <summary>
        /// Name and Description feed the DtpPlugin attribute above; LogId is handed to the base
        /// constructor.
        /// </summary>
        private const string Name = "Analysis Manager Plugin";
        private const string LogId = "AnalysiManager";
        private const string Description = "Manages DTP data analysis.";

        /// <summary>
        /// Holds the readiness checks given in the constructor; every public run method awaits its
        /// start signal before doing any work.
        /// </summary>
        private readonly InitializationNotificationSupport _notificationSupport;

        /// <summary>
        /// Created by the agent with the analytics data manager. Initialization is signalled once the
        /// base has registered the analyzers and their datatype states are loaded.
        /// </summary>
        public AnalysisManager(IAnalyticsDataManager analyticsDm)
            : base(analyticsDm, LogId)
        {
            _datatypeCache = new(_log);
            // The watcher receives this manager and a registry path under HKLM for the analysis
            // datatype state; OnStopPlugin disposes it.
            _stateWatcher = new(this, Path.Join(@"HKLM:\SOFTWARE\Torritix\DTP.Analytics.SubAgent", "AnalysisDatatypeState"), "Set", _log);
            // The three checks decide when initialization is reported: the base is initialized,
            // the analyzers have started and the datatype states are loaded.
            _notificationSupport = new InitializationNotificationSupport(this, _log, new List<Func<bool>> { IsBaseInitialized, HasStartedAnalyzers, AreStatesLoaded });
            // Initialization notifications from the support object are passed on to this manager's
            // own listeners.
            _notificationSupport.InitializationStateNotification += ForwardInitializationStateNotification;
            // A plugin load is routed to OnInitializationConditionChanged, since loading plugins
            // can change the outcome of the checks.
            PluginsLoaded += OnInitializationConditionChanged;
            // The subscription task is discarded, so the constructor returns without waiting for
            // the base to initialize.
            _ = SubscribeToBaseInitializationAsync();
        }

        private bool _baseInitialized = false;

        /// <summary>
        /// Cached analysis items keyed by CacheKey, which RunDailyAnalysisAsync builds from the
        /// datatype and the day.
        /// </summary>
        private readonly DatatypeCache<IAnalysisDatatypeItem, CacheKey> _datatypeCache ;

        private bool _loadedStates;
        private bool _profilesApplied;
        private readonly AdminDatatypeStateWatcher<IAnalysisDatatypeMetadata> _stateWatcher;

        public AgentPluginInfo GetAgentPluginInfo()
        {
            return _agentPluginInfo;
        }

        public event EventHandler<DatatypeStateChangedEventArgs>? DatatypeStateChanged;

        /// <summary>
        /// One semaphore per RunningAnalysisKey of datatype, item, analysis type and period start,
        /// so only requests with the same key wait for each other.
        /// </summary>
        private readonly KeyedSemaphore<RunningAnalysisKey> _runningAnalysesAccess = new();

        /// <summary>
        /// Per-datatype states, guarded per datatype id by the keyed semaphore below.
        /// </summary>
        private readonly Dictionary<DatatypeId, DatatypeState> _datatypeStates = new();
        private readonly KeyedSemaphore<DatatypeId> _datatypeStatesAccess = new();
        private readonly AsyncSpinLock _profilesSync = new();
        private readonly ClientAppId _defaultAppId = null;

        public void OnStartPlugin()
        {
            _log?.Trace("Starting...");

            // The trace is disposed at the end of the method, so Started is logged only after
            // base.OnStart has returned.
            using var trace = new Disposable(() => _log?.Trace("Started."), _log);
            base.OnStart();
        }
        public void OnStopPlugin()
        {
            _log?.Trace("Stopping...");

            using var trace = new Disposable(() => _log?.Trace("Stopped."), _log);
            // The state watcher is stopped before the base stops; the null-conditional call
            // tolerates a watcher that is null.
            _stateWatcher?.Dispose();
            base.OnStop();
        }

        private void LogPerformance(Performance p, string timedData)
        {
            // The span prints as hours, minutes, seconds and milliseconds, e.g. 00:00:01.250 for
            // one and a quarter seconds.
            _log!.Trace($"{timedData} took : {p.ExecutionTimeSpan:hh\\:mm\\:ss\\.fff}");
        }

        private void LogAction(string taskName, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime)
        {
            // The name is looked up in the available metadata; with no metadata or no match the
            // log shows Unknown followed by the raw id value.
            string dtName = AvailableDatatypeMetadata?.FirstOrDefault(m => m.DatatypeId == datatypeId)?.Name ?? $"Unknown ({datatypeId.Value})";
            
            // Both range ends are converted to local time before logging.
            _log!.Info($"Start running {taskName} for {dtName}, item id: {itemId}, time range: {fromTime.ToLocalTime()}~{toTime.ToLocalTime()}");
        }

        /// <summary>
        /// Run custom analysis, never use cached analyses. Ignore <see cref="ProcessingState"/>.
        /// </summary>
        public async Task<IEnumerable<IAnalysisDatatypeItem>> RunCustomAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
        {
            // Unlike the daily, weekly and monthly methods, nothing here is caught, so exceptions
            // from the disabled check, the validation or the analysis reach the caller.
            await _notificationSupport.WaitForStartAsync(ct);
            using var linkedToken = LinkToken(ct);

            await ThrowIfDisabledDatatypeAsync(datatypeId, linkedToken.Token);
            LogAction("Custom Analysis", datatypeId, itemId, fromTime, toTime);
            // Validation runs after logging, so a rejected range still appears in the log.
            ValidateTimeParameters(fromTime, toTime, _log!);

            return await RunAnalysisInternalAsync(clientAppId, datatypeId, itemId, fromTime, toTime, AnalysisType.Custom, linkedToken.Token);
        }

        /// <summary>
        /// Run a daily analysis. Use a cached result it if already available. Ignore ProcessingState.
        /// </summary>
        public async Task<IEnumerable<IAnalysisDatatypeItem>> RunDailyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly date, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            using var linkedToken = LinkToken(ct);

            await ThrowIfDisabledDatatypeAsync(datatypeId, linkedToken.Token);
            // The day becomes its local start and end; no ValidateTimeParameters call is made on
            // this path.
            var (fromTime, toTime) = GetDayBoundaries(date, _log!);
            LogAction("Daily Analysis", datatypeId, itemId, fromTime, toTime);

            // One cache entry covers a datatype on one day, whichever item is requested.
            CacheKey cacheKey = new(datatypeId, date);
            var isNotToday = DateTimeOffset.Now.ToDateOnly() != date; // analysis of past days are complete and final.
            var fulfillingWhat = $"fulfilling {clientAppId} request for daily analysis on {datatypeId}{(itemId.IsSpecific ? $" and itemId {itemId}" : "")}";
            try
            {
                // The all-items key is always taken; the item-specific key only for a specific
                // item and always first, the same order the weekly and monthly methods use.
                RunningAnalysisKey lockIdAll = new(datatypeId, ItemId.All, AnalysisType.Daily, date);
                RunningAnalysisKey? lockIdSpecific = itemId.IsSpecific ? new(datatypeId, itemId, AnalysisType.Daily, date) : null;
                bool waited = false;
                // A using on null does nothing, so for ItemId.All only the all-items key is taken.
                using (lockIdSpecific is not null ? AcquireRunningAnalysis(lockIdSpecific, ct, out waited) : null)
                {
                    // A cache lookup pays off only if another request for this item has just
                    // finished or the day is already past; today's data can still grow, so an
                    // uncontended request for today goes straight to the all-items stage.
                    if (lockIdSpecific is not null && (waited || isNotToday))
                    {
                        var cached = await GetCachedDailyAnalysisAsync(cacheKey, clientAppId, datatypeId, itemId, fromTime, toTime, ct);
                        if (cached.Any())
                        {
                            _log!.Debug(fulfillingWhat + " from a concurrently ran analysis");
                            return cached;
                        }
                    }

                    // waited is overwritten by this acquisition, so the check below reflects the
                    // all-items key only.
                    using (AcquireRunningAnalysis(lockIdAll, ct, out waited))
                    {
                        if (waited || isNotToday)
                        {
                            // An all-items run that finished while this request waited may have
                            // filled the cache for this day.
                            var cached = await GetCachedDailyAnalysisAsync(cacheKey, clientAppId, datatypeId, itemId, fromTime, toTime, ct);
                            if (cached.Any())
                            {
                                _log!.Debug(fulfillingWhat + " from a concurrently ran analysis");
                                return cached;
                            }
                        }

                        _log!.Debug(fulfillingWhat + " from a fresh analysis");                        
                        // The fresh run uses the linked token, while the locks and cache lookups
                        // above use the caller's token.
                        return await RunAnalysisAndUpdateCacheAsync(clientAppId, datatypeId, itemId, fromTime, toTime, AnalysisType.Daily, cacheKey, linkedToken.Token);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, is logged here and the request yields an
                // empty result.
                _log!.Error(ex, "failure in " + fulfillingWhat);
            }
            return [];
        }

        /// <summary>
        /// Loads the day's analysis rows, keeps those for the requested item or all items, groups
        /// them by AnalysisId and takes the group whose newest Timestamp is latest. Example: runs A
        /// with newest row at 10:00 and B with newest at 14:00 yield only B's rows. With no rows
        /// the result is an empty list.
        /// </summary>
        private async Task<List<IAnalysisDatatypeItem>> GetDailyDataFromDataManagerAsync(DatatypeId datatypeId, ItemId itemId, 
            DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
        {
            // make sure if results are spread between sessions we take all data from one session.
            var items = await (_analyticsDm.LoadDailyAnalysisDataAsync(datatypeId, fromTime, toTime, ct)
                    .Where(x => itemId.IsAll || x.ItemId == itemId)
                    .GroupBy(x => x.AnalysisId))
                .OrderByDescending(x => x.Max(y => y.Timestamp))
                .FirstOrDefaultAsync(ct) ?? Enumerable.Empty<IAnalysisDatatypeItem>();

            return items.ToList();
        }


        /// <summary>
        /// Run a weekly analysis. Evaluate any uncached daily analysis for each day within the week.
        /// Ignore ProcessingState.
        /// </summary>
        public async Task<IEnumerable<IAnalysisDatatypeItem>> RunWeeklyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly firstDayOfWeek, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            using var linkedToken = LinkToken(ct);

            await ThrowIfDisabledDatatypeAsync(datatypeId, linkedToken.Token);
            // The range runs from the first day's local midnight to the local midnight seven days
            // later, each with the offset of its own day.
            var fromTime = GetDayBoundaries(firstDayOfWeek, _log!).start;
            var toTime = GetDayBoundaries(firstDayOfWeek.AddDays(6), _log!).end;
            LogAction("Weekly Analysis", datatypeId, itemId, fromTime, toTime);
            ValidateTimeParameters(fromTime, toTime, _log!);

            // Stepping fromTime a day at a time gives seven dates starting at firstDayOfWeek.
            IEnumerable<DateOnly> days = Enumerable.Range(0, 7).Select(i => fromTime.AddDays(i).ToDateOnly());
            var fulfillingWhat = $"fulfilling {clientAppId} request for weekly analysis on {datatypeId}{(itemId.IsSpecific ? $" and itemId {itemId}" : "")}";
            try
            {
                // Locks are keyed on the week's first day, so weeks starting on different days do
                // not block each other.
                RunningAnalysisKey lockAll = new(datatypeId, ItemId.All, AnalysisType.Weekly, firstDayOfWeek);
                RunningAnalysisKey? lockSpecific = itemId.IsSpecific ? new(datatypeId, itemId, AnalysisType.Weekly, firstDayOfWeek) : null;
                using (lockSpecific is not null ? _runningAnalysesAccess.Acquire(lockSpecific, ct) : null)
                using (_runningAnalysesAccess.Acquire(lockAll, ct))
                {
                    // The per-day work runs with the caller's token rather than the linked one,
                    // while both locks stay held.
                    return await RunMultipleDailyAnalysisAsync(clientAppId, datatypeId, itemId, fromTime, toTime, days, ct);
                }
            }
            catch (Exception ex)
            {
                _log!.Error(ex, "failure in " + fulfillingWhat);
            }
            return [];
        }


    /// <summary>
    /// Run a monthly analysis. Evaluate any uncached daily analysis for each day within the month.
    /// </summary>
    public async Task<IEnumerable<IAnalysisDatatypeItem>> RunMonthlyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly monthAndYear, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct);
            using var linkedToken = LinkToken(ct);

            await ThrowIfDisabledDatatypeAsync(datatypeId, linkedToken.Token);
            // Any day of a month is moved to its first day, so every date in the month gives the
            // same range and lock key.
            monthAndYear = new DateOnly(monthAndYear.Year, monthAndYear.Month, 1);
            var fromTime = GetDayBoundaries(monthAndYear, _log!).start;
            int numOfDaysThisMonth = DateTime.DaysInMonth(monthAndYear.Year, monthAndYear.Month);
            // The range closes at the end of the month's last day, e.g. for a 30-day month the
            // first day plus 29 days.
            var toTime = GetDayBoundaries(monthAndYear.AddDays(numOfDaysThisMonth - 1), _log!).end;
            LogAction("Monthly Analysis", datatypeId, itemId, fromTime, toTime);
            ValidateTimeParameters(fromTime, toTime, _log!);

            // One date per day of the month, 28 to 31 entries depending on the month.
            IEnumerable<DateOnly> days = Enumerable.Range(0, numOfDaysThisMonth).Select(i => fromTime.AddDays(i).ToDateOnly());
            var fulfillingWhat = $"fulfilling {clientAppId} request for monthly analysis on {datatypeId}{(itemId.IsSpecific ? $" and itemId {itemId}" : "")}";
            try
            {
                RunningAnalysisKey lockAll = new(datatypeId, ItemId.All, AnalysisType.Monthly, monthAndYear);
                RunningAnalysisKey? lockSpecific = itemId.IsSpecific ? new(datatypeId, itemId, AnalysisType.Monthly, monthAndYear) : null;
                using (lockSpecific is not null ? _runningAnalysesAccess.Acquire(lockSpecific, ct) : null)
                using (_runningAnalysesAccess.Acquire(lockAll, ct))
                {
                    // Both locks are held for the whole multi-day run, so a concurrent request for
                    // the same month and item waits until every day is done.
                    return await RunMultipleDailyAnalysisAsync(clientAppId, datatypeId, itemId, fromTime, toTime, days, ct);
                }
            }
            catch (Exception ex)
            {
                _log!.Error(ex, "failure in " + fulfillingWhat);
            }
            return [];
        }
    }
}
