using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager
{
    /// <summary>
    /// Runs the start-up steps once the aggregator has registered the alerters (see
    /// <see cref="InitializeAsync"/>); started in the background by the constructor.
    /// </summary>
    private async Task StartupRoutine()
    {
        try
        {
            await InitializeAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log.Warning($"An exception occurred during start-up: {ex}");
        }
    }

    /// <summary>
    /// Reads the stored samples of every dependency of the alert's metadata for the item and time
    /// range, keyed by the dependency's message type and datatype id.
    /// </summary>
    private async Task<Dictionary<(Type, DatatypeId), List<DependencySample>>> GetDependencyDataAsync(ClientAppId? clientAppId, IAlertDatatypeMetadata metadata,
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters? parameters, CancellationToken ct)
    {
        var dependencies = new Dictionary<(Type, DatatypeId), List<DependencySample>>();
        foreach (var dependency in GetDependencies(metadata))
        {
            dependencies[(dependency.DatatypeType, dependency.DatatypeId)] =
                await GetDependentDataAsync(dependency.DatatypeId, itemId, dependency, fromTime, toTime, ct).ConfigureAwait(false);
        }

        return dependencies;
    }

    /// <summary>
    /// Runs the alerter of the metadata for one client and its parameters over the dependency
    /// samples, and returns the alerts it raised with the parameters they were raised under.
    /// </summary>
    private IEnumerable<(IAlertParameters, IAlertDatatypeItem)> GetAlert(ClientAppId clientAppId, IAlertDatatypeMetadata metadata, ItemId itemId,
        DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters? parameters, AlertParameterType alertParameterType,
        Dictionary<(Type, DatatypeId), List<DependencySample>> dependencies)
    {
        var result = RunAlertInternal(metadata, itemId, new Dictionary<ClientAppId, IAlertParameters?> { [clientAppId] = parameters },
            alertParameterType, dependencies, _tokenSource.Token);

        return result != null && result.TryGetValue(clientAppId, out var alerts) ? alerts : [];
    }

    /// <summary>
    /// Reads the current samples of every dependency of a real-time alert: the newest ones that
    /// each dependency rule asks for.
    /// </summary>
    private Dictionary<(Type PersistenceProvider, DatatypeId DatatypeId), List<DependencySample>> RunDependenciesAndGetSamples(IAlertDatatypeMetadata metadata,
        ItemId itemId, Dictionary<ClientAppId, IAlertParameters?> parameters, Performance performance)
    {
        return performance.MeasureExecution(() =>
            GetDependencyDataAsync(null, metadata, itemId, DateTimeOffset.MinValue, DateTimeOffset.UtcNow, null, _tokenSource.Token)
                .GetAwaiter().GetResult());
    }

    /// <summary>
    /// Orders the samples of each dependency by their timestamps, oldest first, as the alerters read them.
    /// </summary>
    private static void MakeAlertSamples(Dictionary<(Type PersistenceProvider, DatatypeId DatatypeId), List<DependencySample>> dependencies)
    {
        foreach (var samples in dependencies.Values)
        {
            samples.Sort((a, b) => a.Data.Timestamp.CompareTo(b.Data.Timestamp));
        }
    }

    /// <summary>
    /// Logs how many samples each dependency holds.
    /// </summary>
    private Task LogAsync(Dictionary<(Type PersistenceProvider, DatatypeId DatatypeId), List<DependencySample>> dependencies, string text, bool verbose, CancellationToken ct)
    {
        foreach (var ((type, datatypeId), samples) in dependencies)
        {
            _log.Trace($"{text}: {samples.Count} samples of {type.Name} ({datatypeId})");
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Hands the alerts of a real-time run to the subscribed observers of each client and saves
    /// them with the clients that they were raised for.
    /// </summary>
    private async Task ProcessAlertResultAsync(Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>>? alertSet, SubscriptionKey subscriptionKey,
        string name, CancellationToken ct)
    {
        if (alertSet == null || alertSet.All(kvp => !kvp.Value.Any()))
        {
            _log.Info($"No real-time alerts for {name}");
            return;
        }

        await CallbackClientAlertsAsync(subscriptionKey.DatatypeId, alertSet, ct).ConfigureAwait(false);

        await _analyticsDm.SaveAlertDatatypeAsync(subscriptionKey.DatatypeId,
            alertSet.SelectMany(kvp => kvp.Value.Select(x => (new ItemAndAppIds<IAlertDatatypeItem>(x.Item2, new[] { kvp.Key }), x.Item1))), ct).ConfigureAwait(false);
    }
}
