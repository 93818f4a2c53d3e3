
/*
 * Alert items for a client are produced in two ways here: one method runs a computed alert, and
 * the other looks first in the shared datatype cache and then in the saved alert data from the
 * data manager. Both methods write results back to _datatypeCache under the given cache key, but
 * only when the query covers all items and the result is non-empty.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.AlertManager
{
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>,IAlertManager
    {
        private async Task<IEnumerable<IAlertDatatypeItem>> RunAlertAndUpdateCacheAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters parameters, CacheKey cacheKey, AlertParameterType alertParameterType, ComputedAlertType computedAlertType, CancellationToken ct)
        {
            var results = await RunComputedAlertInternalAsync(clientAppId, GetMetadata(datatypeId), itemId, fromTime, toTime, parameters, alertParameterType, computedAlertType, ct);

            // An empty run does not overwrite an earlier cached entry. Results for a single item
            // are never stored, so the cache only ever holds all-item results.
            if (itemId.IsAll && results.Any())
            {
                _datatypeCache.Update(cacheKey, results.ToList());
            }

            return results;
        }

        private async Task<IEnumerable<IAlertDatatypeItem>> CheckCacheOrDataManagerAsync(CacheKey cacheKey, ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
        {
            // (1) First check the cache.
            Performance cachePerformance = new();
            try
            {
                // The cache lookup is synchronous, so it is wrapped in Task.FromResult to fit the
                // task-returning delegate that the timer measures.
                var items = await cachePerformance.MeasureExecutionAsync(()
                    => Task.FromResult(_datatypeCache.Get(cacheKey, itemId, TimeSpan.MaxValue)));
                if (items.Any())
                {
                    return items;
                }
            }
            finally
            {
                // Because this is in a finally block, the timing is logged on a cache hit, on a
                // miss and when the lookup throws.
                Log(cachePerformance, $"Retrieved {cacheKey} and it");
            }

            // (2) Then check DataManager.
            Performance dataManagerPerformance = new();
            try
            {
                // The ct token is passed to both the query and ToListAsync. Only the item part of
                // each retrieved entry is kept.
                var items = await dataManagerPerformance.MeasureExecutionAsync(async ()
                    => (await _analyticsDm.RetrieveSavedAlertDataForClientAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct).Select(x => x.item).ToListAsync(ct)));
                if (items.Any())
                {
                    if (itemId.IsAll && items.Any())
                    {
                        // Writing data-manager results back to the cache lets the next all-item
                        // call with this key be answered at step 1.
                        _datatypeCache.Update(cacheKey, items.ToList());
                    }

                    return items;
                }
            }
            finally
            {
                Log(dataManagerPerformance, $"Check Alert Data Manager");
            }

            // Reached only when neither the cache nor the data manager returned any items.
            return Enumerable.Empty<IAlertDatatypeItem>();
        }
    }
}
