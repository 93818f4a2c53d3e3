/*
 * Fetches daily analysis items for one client app, datatype and item, and makes concurrent runs on
 * the same key wait for each other. A caller that gets the per-key lock without waiting reads
 * straight from the Data Manager. A caller that finds the key already held waits for it, then
 * tries the datatype cache first and falls back to the Data Manager, timing each source. Both
 * sources go through one checker that treats failures as empty results and passes non-empty
 * results on with the client app id. Any failure in the whole run is logged and yields an empty
 * list.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.AnalyticsServer.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.AnalysisManager;

public partial class AnalysisManager :
    BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>, IAgentPlugin, IAnalysisManager
{
    /// <inheritdoc />
    public async Task<IEnumerable<IAnalysisDatatypeItem>?> RunDailyAnalysisAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        CancellationToken ct)
    {
        try
        {
            var cacheKey = new CacheKey(datatypeId, clientAppId);
            // The lock key adds the item to the cache key, so runs for different items of the same
            // datatype and client app don't block each other.
            var key = new RunningAnalysisKey(cacheKey, itemId);
            var result = Enumerable.Empty<IAnalysisDatatypeItem>();
            // The using declaration holds the lock until the method exits, so either retrieval
            // path runs while the key is held.
            using var releaser = AcquireLock(key, out var isConcurrencyDetected);
            // if analysis for this datatype isn't running...
            if (!isConcurrencyDetected)
            {
                // go to the DataManager for data
                _log.Trace(
                    $"Previous analysis for {datatypeId}/{clientAppId} is {(isConcurrencyDetected ? "running" : "not running")}, {nameof(RetrieveFromDataManagerAsync)}");
                result = await RetrieveFromDataManagerAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);
            }
            else
            {
                // go to the cache for data
                _log.Trace(
                    $"{datatypeId}/{clientAppId}'s analysis is {(isConcurrencyDetected ? "already running" : "not running")}, {nameof(RetrieveFromCacheThenDataManagerAsync)}");
                // Reaching here means another holder of this key has just released it, so the
                // cache is tried before going back to the Data Manager.
                result = await RetrieveFromCacheThenDataManagerAsync(cacheKey, clientAppId, datatypeId, itemId,
                    fromTime, toTime, ct);
            }

            // ToList materializes the items before the using scope ends, so the result is built
            // while the lock is still held.
            return result.ToList();
        }
        catch (Exception ex)
        {
            _log.Debug(ex, $"clientAppId({clientAppId}), datatypeId({datatypeId}), itemId({itemId})");
        }

        // Reached only when an exception was caught above, including cancellation of the lock
        // wait; callers get an empty list instead of the exception.
        return [];

        // A non-blocking acquire is tried first, and success means no other run holds this key.
        // Otherwise the call blocks until the holder releases the key or ct is cancelled, and it
        // reports concurrency so the caller takes the cache path.
        IDisposable AcquireLock(RunningAnalysisKey key, out bool isConcurrencyDetected)
        {
            if (_runningAnalysesAccess.TryAcquire(key, out IDisposable releaser))
            {
                isConcurrencyDetected = false;
                return releaser;
            }

            isConcurrencyDetected = true;
            return _runningAnalysesAccess.Acquire(key, ct);
        }

        async Task<IEnumerable<IAnalysisDatatypeItem>> RetrieveFromCacheThenDataManagerAsync(CacheKey cacheKey,
            ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime,
            DateTimeOffset toTime, CancellationToken ct)
        {
            var cachePerformance = new Performance();
            try
            {
                var cachedItems = await cachePerformance.MeasureExecutionAsync(async () =>
                    await RetrieveFromCacheOrStoreAsync(clientAppId, datatypeId, itemId, cacheKey, ct));
                if (cachedItems.Any())
                    return cachedItems;
            }
            finally
            {
                // Because this runs in finally, the cache timing is logged on the early return, on
                // fall-through and on an exception.
                LogPerformance(cachePerformance, $"Retrieved {cacheKey} and it");
            }

            var dataManagerPerformance = new Performance();
            try
            {
                var dataManagerItems = await dataManagerPerformance.MeasureExecutionAsync(async () =>
                    await RetrieveFromDataManagerAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct));
                if (dataManagerItems.Any())
                {
                    // Only a result for all items is written back to the cache; a single item's
                    // result is returned without caching. Update receives a new list copied from
                    // the result.
                    if (itemId.IsAll)
                        _datatypeCache.Update(cacheKey, dataManagerItems.ToList());
                    return dataManagerItems;
                }
            }
            finally
            {
                LogPerformance(dataManagerPerformance, "Check Data Manager");
            }

            return Enumerable.Empty<IAnalysisDatatypeItem>();
        }

        async Task<IEnumerable<IAnalysisDatatypeItem>> RetrieveFromCacheOrStoreAsync(
            ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CacheKey key, CancellationToken ct)
        {
            // The cache lookup is synchronous and is wrapped in a completed task so it fits
            // CheckSourceAsync's asynchronous delegate.
            return await CheckSourceAsync(clientAppId, datatypeId, itemId,
                () => { return Task.FromResult(_datatypeCache.Get(key, itemId, TimeSpan.MaxValue)); }, "the cache", ct);
        }

        async Task<IEnumerable<IAnalysisDatatypeItem>> RetrieveFromDataManagerAsync(
            ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
            CancellationToken ct)
        {
            return await CheckSourceAsync(clientAppId, datatypeId, itemId,
                () => GetDailyDataFromDataManagerAsync(datatypeId, itemId, fromTime, toTime, ct), "the Data Manager", ct);
        }

        async Task<IEnumerable<IAnalysisDatatypeItem>> CheckSourceAsync(
            ClientAppId clientAppId,
            DatatypeId datatypeId, ItemId itemId,
            Func<Task<List<IAnalysisDatatypeItem>?>> retrievalFunc, string name, CancellationToken ct)
        {
            try
            {
                var dailyItems = await retrievalFunc();
                // A null list and an empty list both fall through to the empty return, which makes
                // the cache path move on to the Data Manager.
                if (dailyItems?.Any() is true)
                {
                    _log.Trace($"CheckStoreAsync {datatypeId}'s {dailyItems.Count} item(s) retrieved from {name}");
                    // Non-empty results from either source are passed to
                    // UpdateAnalysisWithClientAppIdAsync with the client app id before being
                    // returned.
                    await UpdateAnalysisWithClientAppIdAsync(dailyItems, clientAppId, ct);
                    return dailyItems;
                }
            }
            catch (Exception ex)
            {
                // A failing source is logged and reported as empty instead of ending the run.
                _log.Debug(ex, $"clientAppId({clientAppId}), datatypeId({datatypeId}), itemId({itemId})");
            }

            return [];
        }
    }
}
