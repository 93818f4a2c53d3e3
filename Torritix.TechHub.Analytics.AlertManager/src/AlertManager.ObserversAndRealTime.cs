using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// Alert Manager.
/// </summary>
public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    /// <summary>
    /// Registers a client's observer for a datatype and item, and persists a subscription record
    /// only the first time that client is seen for that key. A repeat call with equal or missing
    /// parameters just replaces the observer and leaves the stored request untouched.
    /// </summary>
    private async Task SubscribeForAlertsInternalAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IAlertParameters? parameters, IObserver<IAlertDatatypeItem> observer, TimeSpan duration, CancellationToken ct)
    {
        // Find any disabled alerters
        ThrowIfDisabledDatatype(datatypeId);

        _log.Info($"Client {clientAppId} subscribing for {datatypeId}{(itemId.IsSpecific ? $" on itemId {itemId}" : "")} with parameters {parameters}");

        // The returned dictionary is the live entry held in _observers, so it is checked and
        // changed below under the _observersAccess lock.
        var observers = await RetrieveOrCreateObserversAsync(datatypeId, itemId, ct).ConfigureAwait(false);

        using (await _observersAccess.DisposableWaitAsync(ct).ConfigureAwait(false))
        {
            // Do we have any observers for this alert?
            if (observers.TryGetValue(clientAppId, out var existingObserverAndParameters))
            {
                // Do we have an incoming parameters and different parameters from the existing record?
                if (parameters != null && existingObserverAndParameters.Params != null && !Equals(parameters, existingObserverAndParameters.Params))
                {
                    // A mismatch is rejected only when both the incoming and existing parameters are
                    // non-null; if either side is null, the call falls through and the stored
                    // parameters are overwritten.
                    _log.Error($"Client {clientAppId} is already subscribed to alert Datatype {datatypeId} and ItemId {itemId} with the different parameters");
                    throw new InvalidOperationException($"Client {clientAppId} is already subscribed for alert Datatype {datatypeId} and ItemId {itemId} with different parameters");
                }

                // Add/Update the key with a new observer and save the alert request along with all the observers
                AddOrUpdateObserver(observers, clientAppId, datatypeId, parameters, observer);
                _log.Info($"Client {clientAppId} is already subscribed to alert Datatype {datatypeId} and ItemId {itemId} with the same parameters");
                return;
            }

            // This is the first time we have seen this subscription, the client has not been added to the observers
            AddOrUpdateObserver(observers, clientAppId, datatypeId, parameters, observer);
        }

        // Update the Analytics.NDS
        // Serialize parameters
        var parametersString = parameters == null ? null : JsonConvert.SerializeObject(parameters);
        _log.Debug("SubscribeForAlertsInternalAsync ParametersString: " + parametersString);
        // The subscription is stamped with the current UTC time together with the requested
        // duration.
        var subscription = new AlertSubscription(clientAppId, datatypeId, itemId, parametersString, DateTimeOffset.UtcNow, duration);
        await SaveAlertSubscriptionRequestAsync(clientAppId, subscription, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the observer map for (datatypeId, itemId), creating an empty one on first use.
    /// Creation happens under _observersAccess so two concurrent subscribers to a new key share one
    /// map.
    /// </summary>
    private async Task<Dictionary<ClientAppId, ObserverAndParameters>> RetrieveOrCreateObserversAsync(DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
    {
        using var observerAccess = await _observersAccess.DisposableWaitAsync(ct).ConfigureAwait(false);

        var key = new SubscriptionKey(datatypeId, itemId);
        // Does a record exist for the key?
        _observers.TryAdd(key, []);

        return _observers[key];
    }

    /// <summary>
    /// Stores the observer and parameters for the client, replacing any previous entry. Throws if
    /// the parameters' runtime type differs from the AlertParametersType declared in the datatype's
    /// metadata.
    /// </summary>
    private void AddOrUpdateObserver(Dictionary<ClientAppId, ObserverAndParameters> observers, ClientAppId clientAppId, DatatypeId datatypeId, IAlertParameters? parameters,
        IObserver<IAlertDatatypeItem> observer)
    {
        // Check incoming parameters match the expected value for the specified datatype
        if (parameters != null && parameters.GetType().FullName != AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId)!.AlertParametersType.FullName)
        {
            // The metadata lookup uses a null-forgiving operator, so an unknown datatypeId throws
            // NullReferenceException rather than this exception.
            throw new ArgumentException($"Incorrect Alert parameter type for Datatype {datatypeId}", nameof(parameters));
        }

        if (observers.TryGetValue(clientAppId, out _))
        {
            _log.Debug($"Updating observer for Client {clientAppId} subscribed for {datatypeId} with parameters {parameters}");
        }
        else
        {
            _log.Debug($"Adding new observer for Client {clientAppId} subscribed for {datatypeId} with parameters {parameters}");
        }

        // Add (or overwrite) the observer
        observers[clientAppId] = new ObserverAndParameters(observer, parameters);
    }

    /// <summary>
    /// Removes the client from one key, or from every key of the datatype when itemId is All. The
    /// persisted request is removed even when no in-memory observer was found.
    /// </summary>
    private async Task UnsubscribeFromAlertsInternalAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IAlertParameters? parameters, CancellationToken ct)
    {
        var removals = await GetObserversToRemoveAsync(clientAppId, datatypeId, itemId, ct);

        // These maps are mutated under the _observersAccess lock, taken again after
        // GetObserversToRemoveAsync has released it.
        using (await _observersAccess.DisposableWaitAsync(ct).ConfigureAwait(false))
        {
            foreach (var observers in removals)
            {
                // Unregister this observer
                if (!observers.Remove(clientAppId))
                {
                    _log.Warning($"Client {clientAppId} is not currently subscribed for {new SubscriptionKey(datatypeId, itemId)}");
                }
                else
                {
                    _log.Info($"Client {clientAppId} unsubscribed from {new SubscriptionKey(datatypeId, itemId)}");
                }
            }
        }

        _log.Info($"{nameof(UnsubscribeFromAlertsInternalAsync)} Client {clientAppId} unsubscribed from {datatypeId}{(itemId.IsSpecific ? $" on itemId {itemId}" : "")} with parameters {parameters}");

        // Update the Analytics.NDS
        await _analyticsDm.RemoveAlertSubscriptionRequestAsync(clientAppId, datatypeId, itemId, parameters, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The All branch returns a deferred LINQ query over _observers, so it is actually evaluated by
    /// the caller's foreach, after this method has released the lock.
    /// </summary>
    private async Task<IEnumerable<Dictionary<ClientAppId, ObserverAndParameters>>> GetObserversToRemoveAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
    {
        using var observerAccess = await _observersAccess.DisposableWaitAsync(ct);

        if (itemId.IsAll)
        {
            // Check we have any alerts for that Datatype - this may just indicate a problem with the psm, but in theory we should only have been called if we do
            if (!_observers.Any(kvp => kvp.Key.DatatypeId == datatypeId))
            {
                // Throws only when the datatype has no keys at all. If keys exist but none contain
                // this client, an empty sequence is returned and nothing is removed.
                throw new ArgumentException($"No alert ids match {datatypeId}");
            }

            return _observers.Where(kvp => kvp.Key.DatatypeId == datatypeId && kvp.Value.ContainsKey(clientAppId)).Select(kvp => kvp.Value);
        }

        var key = new SubscriptionKey(datatypeId, itemId);

        if (!_observers.TryGetValue(key, out var observers))
        {
            // A specific itemId that was never subscribed is treated as an error rather than
            // ignored.
            throw new ArgumentException($"Unknown key {key}");
        }

        return [observers];
    }

    /// <summary>
    /// Lists every subscription key that holds this client, paired with its datatype. The query is
    /// deferred, just like the All branch above.
    /// </summary>
    private async Task<IEnumerable<(DatatypeId DatatypeId, Dictionary<ClientAppId, ObserverAndParameters> Observers)>> GetObserversToRemoveAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        using var observerAccess = await _observersAccess.DisposableWaitAsync(ct);

        return _observers
            .Where(kvp => kvp.Value.ContainsKey(clientAppId))
            .Select(kvp => (kvp.Key.DatatypeId, kvp.Value));
    }

    /// <summary>
    /// Run the real-time alert for a subset of the current providers.
    /// A new collection of data is provided to the AlertManager.
    /// Records are saved and the range of data can be used to generate the alert.
    /// </summary>
    private async Task RunRealTimeAlertAsync(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem> data, CancellationToken ct)
    {
        // Neither of these two Performance instances is passed anywhere else in this method, so
        // the finally block logs whatever their initial state is.
        var dependenciesPerformance = new Performance();
        var performance = new Performance();

        try
        {
            List<Task> tasks = [];

            // Call real-time Alert calculation for each relevant provider concurrently using all the previously stored records
            // Find the matching interface type to our datatype - there should only be one
            foreach (var metadata in AvailableDatatypeMetadata.Where(m => m.DatatypeId == datatypeId))
            {
                { // adding block to initialize scope on metadata
                    // The state is read once when the task is scheduled. A datatype disabled after
                    // this check still runs.
                    var datatypeState = GetDatatypeStateInternal(metadata.DatatypeId);
                    if (datatypeState != DatatypeState.Enabled)
                    {
                        _log.Warning($"Skipping real-time alert for {metadata.Name} as the datatype is currently {datatypeState}");
                        continue;
                    }
                }

                // Each enabled metadata entry gets its own Task.Run. Task.WhenAll rethrows the
                // first failure, and the cancellation token only prevents tasks that have not yet
                // started.
                var task = Task.Run(async () =>
                {
                    // Normalize the values to a single itemId to make it easier for providers to evaluate
                    var checkItemId = new ItemId(metadata.Name);

                    // Create a dictionary of ItemId and parameters, from the clients' custom alert
                    // requests for this datatype
                    var parametersAndItemIds = _customAlertRequests.Where(kvp => kvp.Key.DatatypeId == metadata.DatatypeId).SelectMany(kvp => kvp.Value)
                        .Select(r => new { ParameterKey = r.ClientAppId, ParameterValue = r.Parameters, ItemId = r.ItemId });

                    // To be able to pass to the alerters, we want to create a Dictionary of parameters and ItemIds
                    // Note that alerts which use multiple parameters cannot be supported in this way as the alert cannot run if there is more than one parameter.
                    var parameters = new Dictionary<ClientAppId, IAlertParameters?>();
                    // Only a single parameter set per client is supported, so a client with requests
                    // for several items of the datatype keeps the first one's parameters.
                    foreach (var parameterAndItemId in parametersAndItemIds)
                    {
                        parameters.TryAdd(parameterAndItemId.ParameterKey, parameterAndItemId.ParameterValue);
                    }

                    // Realtime gets dependencies with a different measurement name.  This is to remove needing to filter out dependency records,
                    // and to get more usable charts.
                    // Have to call this before runalert because psm could modify the definition so they have to be separate
                    var rtPerformance = new Performance();
                    // Dependencies are always collected for ItemId.All, no matter which items
                    // appear in the data.
                    var dependencies = RunDependenciesAndGetSamples(metadata, ItemId.All, parameters, rtPerformance);
                    MakeAlertSamples(dependencies);
                    await LogAsync(dependencies, $"{Name} Realtime Alert for {metadata.Name} Dependency", false, ct);
                    Log(rtPerformance, "Alert Realtime Dependency Samples");

                    var subscriptionKey = new SubscriptionKey(metadata.DatatypeId, checkItemId);
                    // The alert always runs against the normalised itemId (the metadata name), so
                    // ProcessAlertResultAsync targets the subscription key for that itemId, not
                    // the original per-item keys.
                    var sampleData = RunAlertInternal(metadata, checkItemId, parameters, AlertParameterType.CustomParameters, dependencies, ct);
                    await ProcessAlertResultAsync(sampleData, subscriptionKey, metadata.Name, ct).ConfigureAwait(false);
                }, ct);

                tasks.Add(task);
            }

            await Task.WhenAll(tasks);
        }
        finally
        {
            Log(dependenciesPerformance, "Alert Dependency Samples");
        }
    }

    /// <summary>
    /// Only the first started plugin that declares this datatype is asked. If no plugin matches,
    /// the result is null.
    /// </summary>
    private Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>>? RunAlertInternal(IAlertDatatypeMetadata metadata, ItemId itemId, Dictionary<ClientAppId, IAlertParameters?> parameters, AlertParameterType alertParameterType, Dictionary<(Type PersistenceProvider, DatatypeId DatatypeId), List<DependencySample>> dependencies, CancellationToken ct)
    {
        var result = StartedPlugins
            .FirstOrDefault(p => p.GetDatatypeMetadata().Any(m => m.DatatypeId == metadata.DatatypeId))
            ?.RunAlert(metadata.DatatypeId, itemId, parameters, dependencies.GroupBy(kvp => kvp.Key.PersistenceProvider).ToDictionary(g => g.Key, g => g.SelectMany(kvp => kvp.Value).Select(x => x.ToSampleData())), ct);

        // AlertParameterType is more reliable on the server, so explicitly set it now
        if (result != null)
        {
            foreach (var clientAppId in result.Keys)
            {
                foreach (var (_, alert) in result[clientAppId])
                {
                    // This overwrites whatever AlertParameterType the plugin set on each alert
                    // item, so callers see the type passed in here.
                    alert.AlertParameterType = alertParameterType;
                }
            }
        }
        return result;
    }
}
