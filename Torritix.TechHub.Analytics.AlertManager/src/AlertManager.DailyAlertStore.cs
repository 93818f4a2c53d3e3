/*
 * Loads stored alert items for the alert manager. One path runs a supplied retrieval delegate and,
 * when it returns items, tags them in the data manager with the requesting client app id. The
 * other loads daily alert records, keeps the alert group with the latest timestamp, and filters it
 * by alert parameters. Failures on the first path give an empty result, while failures on the
 * second are rethrown.
 */
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.AlertManager
{
    /// <summary>
    ///     Plugin implementation for Alert Manager
    /// </summary>
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>
    {
        private async Task<IEnumerable<IAlertDatatypeItem>> CheckStoreAsync(
            ClientAppId clientAppId,
            Func<Task<List<IAlertDatatypeItem>>> retrievalFunc,
            DatatypeId datatypeId,
            ItemId itemId,
            string name,
            CancellationToken ct)
        {
            try
            {
                var items = await retrievalFunc();
                // Comparing with `== true` makes a null list behave the same as an empty one.
                if (items?.Any() == true)
                {
                    _log.Trace($"{nameof(CheckStoreAsync)} {datatypeId}'s {items.Count} item(s) retrieved from {name}");
                    await _analyticsDm.UpdateAlertsWithClientAppIdAsync(items.Select(x => new ItemAndAppIds<IAlertDatatypeItem>(x,
                        new[] { clientAppId })), ct);
                    return items;
                }
            }
            catch (Exception e)
            {
                // A throw from either the retrieval or the client app update ends up here, so the
                // caller gets an empty sequence instead of an error.
                _log.Debug(e, $"clientAppId({clientAppId}), datatypeId({datatypeId}), itemId({itemId})");
            }

            return [];
        }

        private async Task<List<IAlertDatatypeItem>> LoadDailyAlertsAsync(
            object alertParameters,
            DatatypeId datatypeId,
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            CancellationToken ct)
        {
            try
            {
                // When IsAll is set, records for every item are kept. The records are grouped by
                // AlertId, and the group whose newest timestamp is latest is taken. For example,
                // groups with newest timestamps 09:00 and 11:00 yield the 11:00 group.
                var dailyAlerts = await _analyticsDm.LoadDailyAlertDataAsync(datatypeId,
                        fromTime,
                        toTime,
                        ct)
                    .Where(x => itemId.IsAll || x.Item1.ItemId == itemId).GroupBy(x => x.Item1.AlertId)
                    .OrderByDescendingAwait(async x =>
                        await x.MaxAsync(y => y.Item1.Timestamp, default))
                    .FirstOrDefaultAsync(ct);

                // Each record's string is deserialized as the datatype's AlertParametersType and
                // compared to alertParameters with Equals. If no group was found, the result is an
                // empty list.
                return (dailyAlerts is not null
                        ? await dailyAlerts.ToListAsync(ct)
                        : Enumerable.Empty<(IAlertDatatypeItem, string)>().ToList())
                    .Where(x => alertParameters.Equals(
                        JsonConvert.DeserializeObject(x.Item2, GetMetadata(datatypeId).AlertParametersType)))
                    .Select(x => x.Item1).ToList();
            }
            catch (Exception e)
            {
                _log.Error(e, "Failed to get daily alerts from the data manager");
                // The exception is rethrown, unlike in CheckStoreAsync, so callers see the
                // failure.
                throw;
            }
        }
    }
}
