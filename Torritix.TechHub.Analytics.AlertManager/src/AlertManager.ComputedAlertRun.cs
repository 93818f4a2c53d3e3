/*
 * Runs a computed alert for one datatype and item over a time window. It fetches the dependency
 * samples, evaluates the alert against them and updates the stored datatype items. It then
 * notifies the calling client if that client is among the matching observers, saves the alert set
 * and links each sample to the returned alert id. For callers other than the orchestrator, it also
 * tags those samples with the caller's app id. The observer map is shared state and is read only
 * under _observersAccess.
 */
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    private async Task<IEnumerable<IAlertDatatypeItem>> RunComputedAlertInternalAsync(
        ClientAppId clientAppId,
        IAlertDatatypeMetadata metadata,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        IAlertParameters parameters, AlertParameterType alertParameterType,
        ComputedAlertType computedAlertType,
        CancellationToken ct)
    {
        // Two separate timers let the dependency fetch and the alert evaluation be logged apart;
        // the finally block logs both even when a step throws.
        var dependencyPerformance = new Performance();
        var alertPerformance = new Performance();
        try
        {
            var dependencies = await dependencyPerformance
                .MeasureExecutionAsync(() => GetDependencyDataAsync(clientAppId, metadata, itemId, fromTime, toTime, parameters,
                    ct));

            var alertSet = alertPerformance
                .MeasureExecution(() => GetAlert(clientAppId, metadata, itemId, fromTime, toTime, parameters, alertParameterType,
                    dependencies))
                .AsEnumerable();

            // With no alerts, a window that contains the current time ends the run with nothing
            // saved. A past or future window instead gets one empty item, stamped with the current
            // UTC time and paired with the parameters, which the rest of the run stores like a
            // real alert.
            if (!alertSet.Any())
            {
                var now = DateTimeOffset.Now;
                if (now >= fromTime && now <= toTime)
                {
                    _log.Info($"No computed alerts for {metadata.DatatypeId}");
                    return Enumerable.Empty<IAlertDatatypeItem>();
                }

                alertSet =
                [
                    (parameters, DatatypeItem.Empty<AlertDatatypeItem>(
                        itemId, now.ToUniversalTime()))
                ];
            }

            // The returned alert id is the key the samples are linked to further down.
            var alertId = UpdateDatatypeItems(alertSet, metadata, fromTime, toTime, dependencies, computedAlertType);

            var datatypeId = metadata.DatatypeId;

            var observers = Enumerable.Empty<KeyValuePair<ClientAppId, ObserverAndParameters>>();
            // The observer map is read only while the async lock is held. The matches are copied
            // to a list before the lock is released, and filtered afterwards.
            using (await _observersAccess.DisposableWaitAsync(ct))
            {
                IEnumerable<KeyValuePair<ClientAppId, ObserverAndParameters>> matches;
                // A specific item matches only its own subscription key, while IsAll gathers every
                // subscription of this datatype across all items, flattened into one sequence.
                if (!itemId.IsAll)
                {
                    var key = new SubscriptionKey(datatypeId, itemId);
                    matches = _observers.ContainsKey(key)
                        ? _observers[key]
                        : Enumerable.Empty<KeyValuePair<ClientAppId, ObserverAndParameters>>();
                }
                else
                {
                    matches = _observers
                        .Where(kvp => kvp.Key.DatatypeId.Equals(datatypeId))
                        .SelectMany(kvp => kvp.Value);
                }

                // ToList runs the query while the lock is held, so _observers is never enumerated
                // after release.
                observers = observers.Concat(matches).ToList();
            }

            // Only entries for the calling client survive, so the dictionary has at most one key;
            // Distinct keeps ToDictionary from throwing when that client subscribed several times.
            var alertSetByClient = observers?
                .Where(kvp => kvp.Key.Equals(clientAppId))
                .Select(kvp => kvp.Key)
                .Distinct()
                .ToDictionary(k => k, k => alertSet);

            if (alertSetByClient?.Any() == true)
            {
                await CallbackClientAlertsAsync(datatypeId, alertSetByClient, ct)
                    .ConfigureAwait(false);
            }

            // Counts every sample across all dependency groups; the count is compared with the
            // rows actually linked.
            var totalSampleCount = dependencies.Values.SelectMany(x => x).Count();

            // Each alert item is saved with the calling client as its only app id, alongside its
            // parameters.
            await _analyticsDm.SaveAlertDatatypeAsync(metadata.DatatypeId, alertSet.Select(x =>
                (new ItemAndAppIds<IAlertDatatypeItem>(x.Item2, new[] { clientAppId }), x.Item1)), ct);

            var addedCount = await _analyticsDm.AddCollectionAndAnalysisAlertIdsAsync(alertId,
                dependencies.Values.SelectMany(x =>
                    x.Select(s =>
                        (GetDatatypeItemTypeName(s.Data), s.Id))), ct);

            // A shortfall is only logged and does not stop the run.
            if (addedCount != totalSampleCount)
            {
                _log.Warning($"Only added {addedCount}/{totalSampleCount} to the database!");
            }

            if (clientAppId != _orchestratorAppId)
            {
                var clientAppIds = new List<ClientAppId> { clientAppId }.AsEnumerable();
                // Only collection samples are tagged here, each paired with the one-element caller
                // list.
                var samplesToUpdate = dependencies.Values.SelectMany(x => x.Where(x => x.Data is ICollectionDatatypeItem)).Select(x => (x.Id, clientAppIds))
                    .ToList();
                if (samplesToUpdate.Any())
                {
                    await _instrumentationDm.UpdateCollectionWithClientAppIdAsync(samplesToUpdate, ct);
                }
                // This query is deferred, so it is enumerated once by Any and again by the update.
                var analysisItemsToUpdate = dependencies.Values.SelectMany(x =>
                        x.Where(x => x.Data is IAnalysisDatatypeItem).Select(x => x.Data as IAnalysisDatatypeItem));

                if (analysisItemsToUpdate.Any())
                {
                    await _analyticsDm.UpdateAnalysisWithClientAppIdAsync(
                        analysisItemsToUpdate.Select(x => new ItemAndAppIds<IAnalysisDatatypeItem>(x, clientAppIds)),
                        ct);
                }
            }

            // Yields only the items, dropping the parameters each was paired with.
            return alertSet.Select(x => x.Item2);
        }
        finally
        {
            Log(dependencyPerformance, "Computed Alert Internal Dependency Samples");
            Log(alertPerformance, "Run Alert");
        }
    }
}
