/*
 * Runs the real-time alerts for a datatype when collection data is added to it. Samples for every
 * data-addition dependency are gathered first and shared by every alert run, so each custom alert
 * subscription on this datatype is evaluated against the same data. Results are merged per client
 * app, sent to the clients, saved as alert items and linked to the sample IDs. Afterwards the
 * collection and analysis items are tagged with the client app IDs that got results. Nothing is
 * sent or saved when no subscription yields a result.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;

namespace Torritix.TechHub.Analytics.AlertManager
{
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
    {
        #region Run Real-Time Alerts

        /// <summary>
        /// Performs the real-time alert analyses.
        /// </summary>
        /// <param name="metadata">The alertable datatype metadata.</param>
        /// <param name="datatypeId">The ID of the datatype whose data was added.</param>
        /// <param name="data">The added collection data.</param>
        /// <param name="performance">Measures the alert runs.</param>
        /// <param name="dependenciesPerformance">Measures the gathering of the dependencies.</param>
        /// <param name="ct">The cancellation token.</param>
        private async Task RunRealTimeAlertsAsync(IAlertDatatypeMetadata metadata, DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem> data,
            IPerformanceMeasurement performance, IPerformanceMeasurement dependenciesPerformance, CancellationToken ct)
        {
            // uses dependencies/filters from all alerts
            var dependencies = await dependenciesPerformance.MeasureExecutionAsync(() =>
                metadata.Dependencies.Where(d => d.OnDataAddition).ToDictionaryAsync(d => (d.DatatypeType, d.DatatypeId), async (d) =>
                {
                    // IDs are looked up for the added data itself under each dependency's
                    // datatype, and are then paired with that data by position.
                    List<long> ids = await _instrumentationDm.RetrieveCollectionDataIdsAsync(d.DatatypeId, data, ct).ToListAsync(ct);
                    // Zip pairs the nth item with the nth ID and stops at the shorter sequence, so
                    // three items with two IDs give two samples.
                    return data.Zip(ids, (d, id) => (d, id)).Select(s => new DependencySample() { Id = s.id, Data = s.d }).ToList();
                }));

            (Type, DatatypeId) dependencyKey = dependencies.Keys.FirstOrDefault(k => k.Item2 == datatypeId);
            // Added items not already held there are appended to the samples of its own datatype's
            // dependency entry, so alerts see the new items next to any stored data gathered above.
            List<long> dataIds = await _instrumentationDm.RetrieveCollectionDataIdsAsync(datatypeId, data, ct).ToListAsync(ct);
            // Already held means the same object reference, so an equal but separate item object
            // is still appended.
            dependencies[dependencyKey].AddRange(data.Zip(dataIds, (d, id) => (d, id)).Where(s => !dependencies[dependencyKey].Any(e => ReferenceEquals(e.Data, s.d))).Select(s => new DependencySample() { Id = s.id, Data = s.d }).ToList());

            // need to gather and group by similar parameters so we don't make redundant calculations
            Dictionary<ClientAppId, List<(IAlertParameters, IAlertDatatypeItem)>> alertSet = [];
            // Only subscriptions whose key names this metadata's datatype run, and each key
            // carries its list of client requests.
            foreach ((SubscriptionKey key, List<CustomAlertRequest> requests) in _customAlertRequests.Where(kvp => kvp.Key.DatatypeId == metadata.DatatypeId))
            {
                // Builds one parameter set per client app; ToDictionary throws if a client app
                // appears twice in the requests.
                var parametersByClient = PublicMeasureExecution(key, requests.ToDictionary(x => x.ClientAppId, x => x.Parameters));
                try
                {
                    // The parameter type is read from the first request only, so all requests
                    // under one key are treated as sharing it.
                    AlertParameterType alertParameterType = requests.First().AlertParameterType;
                    // RunAlert receives the shared dependency samples and returns results keyed by
                    // client app, timed by the performance measurement.
                    foreach (KeyValuePair<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>> kvp in performance.MeasureExecution(() => RunAlert(metadata, key, parametersByClient, alertParameterType, dependencies)))
                    {
                        // New clients get an empty list, and existing lists are kept so results
                        // from several subscriptions accumulate for the same client.
                        alertSet.TryAdd(kvp.Key, []);
                        if (alertSet.ContainsKey(kvp.Key))
                        {
                            alertSet[kvp.Key].AddRange(kvp.Value);
                        }
                    }
                }
                finally
                {
                    // Logged in finally so the timing is written even when the alert run throws.
                    Log(performance, "Run Alert");
                }
            }
            // Returns early when no client got a result, including when clients are present but
            // every list is empty.
            if (!alertSet.Any() || alertSet.All(kvp => !kvp.Value.Any()))
            {
                _log.Info($"No real-time alerts for {metadata.DatatypeId}");
                return;
            }

            // Default start and end times are passed for the real-time run, and the returned
            // analysis items are later linked to the sample IDs.
            var analysisDatatypeItems = UpdateDatatypeItems(alertSet.SelectMany(kvp => kvp.Value), metadata, default(DateTimeOffset), default(DateTimeOffset), dependencies, ComputedAlertType.RealTime);
            // Clients are called back with their own results before anything is saved.
            await CallbackClientAlertsAsync(metadata.DatatypeId, alertSet.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.AsEnumerable()), ct).ConfigureAwait(false);

            // Results are grouped by their parameters, and each item in a group is paired with
            // every client app in that group; clients A and B sharing parameters P with items X
            // and Y give (X,{A,B},P) and (Y,{A,B},P).
            IEnumerable<(ItemAndAppIds<IAlertDatatypeItem>, IAlertParameters)> alertItems = alertSet
                .SelectMany(kvp => kvp.Value.Select(x => (kvp.Key, x.Item1, x.Item2)))
                .GroupBy(t => t.Item2)
                .SelectMany(x => x.Select(t => (new ItemAndAppIds<IAlertDatatypeItem>(t.Item3, x.Select(d => d.Item1)), x.Key)));
            await _analyticsDm.SaveAlertDatatypeAsync(metadata.DatatypeId, alertItems, ct);
            // Each sample from every dependency entry is linked by its datatype ID string and its
            // ID.
            int count = await _analyticsDm.AddCollectionAndAnalysisAlertIdsAsync(analysisDatatypeItems,
                dependencies.Values.SelectMany(x => x.Select(s => (GetDatatypeIdString(s.Data), s.Id))), ct);
            // One link is expected per sample: entries of 3 and 2 samples expect 5, so storing 4
            // logs "Only added 4/5".
            int expectedCount = dependencies.Values.Sum(x => x.Count);
            if (count != expectedCount)
            {
                _log.Warning($"Only added {count}/{expectedCount} to the database!");
            }

            // Collection items among the samples are tagged with every client app that got a
            // result, not only those whose alert used them.
            IEnumerable<ICollectionDatatypeItem> collectionItems = dependencies.Values.SelectMany(x => x.Select(x => x.Data).Where(y => y is ICollectionDatatypeItem).Select(y => y as ICollectionDatatypeItem)!);
            if (collectionItems.Any())
            {
                await _instrumentationDm.UpdateCollectionWithClientAppIdAsync(collectionItems.Select(x => new ItemAndAppIds<ICollectionDatatypeItem>(x, alertSet.Keys)), ct);
            }

            // Analysis items get the same tagging, and sample data that is neither kind is skipped
            // by both updates.
            IEnumerable<IAnalysisDatatypeItem> analysisItems = dependencies.Values.SelectMany(x => x.Select(x => x.Data).Where(y => y is IAnalysisDatatypeItem).Select(y => y as IAnalysisDatatypeItem)!);
            if (analysisItems.Any())
            {
                await _analyticsDm.UpdateAnalysisWithClientAppIdAsync(analysisItems.Select(x => new ItemAndAppIds<IAnalysisDatatypeItem>(x, alertSet.Keys)), ct);
            }
        }
        #endregion // Run Real-Time Alerts
    }
}
