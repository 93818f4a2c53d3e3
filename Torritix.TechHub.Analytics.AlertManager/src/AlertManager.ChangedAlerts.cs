/*
 * Fetches the alerts recorded for a datatype item, either from the in-memory datatype cache or
 * from the Data Manager, and manages this manager's default and custom alert requests.
 * GetChangedAlerts picks the source, and both retrieval paths go through RunDatatypeOperation,
 * which keeps only items whose unique-id property matches the requested item and logs what it
 * returns. ControlRequestsAsync adds or removes the default subscriber for a datatype, but only
 * for datatypes already tracked in _defaultsSubmitted. CancelAllClientRequestsAsync deletes a
 * request in the Data Manager first, then drops it from the in-memory request map under a per-key
 * lock.
 */
using System.Collections.Concurrent;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>,
    IAlertManager
{
    #region Public methods

    /// <inheritdoc />
    public async Task<IEnumerable<IAlertDatatypeItem>> GetChangedAlerts(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime,
        DateTimeOffset toTime, DataSource source, CancellationToken ct = default)
    {
        // The cache path ignores fromTime and toTime, and any DataSource value other than the two
        // handled throws NotSupportedException.
        switch (source)
        {
            case DataSource.Cache:
                return await GetCachedItemsAsync(clientAppId, datatypeId, itemId, new CacheKey(clientAppId, datatypeId), ct);
            case DataSource.DataManager:
                return await GetChangedAlertsFromDm(datatypeId, itemId, fromTime, toTime, ct);
            default:
                throw new NotSupportedException("Unsupported alert source: " + source);
        }
    }

    private async Task<IEnumerable<IAlertDatatypeItem>> GetCachedItemsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CacheKey key, CancellationToken ct = default)
    {
        // The cache lookup is synchronous, so its result is wrapped in Task.FromResult to fit the
        // Func<Task<...>> that RunDatatypeOperation expects.
        return await RunDatatypeOperation(clientAppId, datatypeId, itemId, () => Task.FromResult(_datatypeCache.Get(key, itemId, TimeSpan.MaxValue)), "the cache", ct);
    }

    private async Task<IEnumerable<IAlertDatatypeItem>> GetChangedAlertsFromDm(DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct = default)
    {
        // No client id reaches this path, so _defaultAppId is passed instead.
        return await RunDatatypeOperation(
            _defaultAppId, 
            datatypeId, 
            itemId, 
            () => _analyticsDm.GetChangedAlerts(datatypeId, itemId, fromTime, toTime, ct), 
            "the Data Manager", 
            ct);
    }

    private async Task<IEnumerable<IAlertDatatypeItem>> RunDatatypeOperation(ClientAppId appId, DatatypeId datatypeId, ItemId itemId, Func<Task<List<IAlertDatatypeItem>>> retrievalFunc, 
        string name, CancellationToken ct = default)
    {
        // The datatype needs an entry in _metadata, because each returned item is tested against
        // that entry's UniqueIdProperty. The result is materialized once so both log lines and the
        // caller reuse the same list.
        var results = (await retrievalFunc())
            .Where(i => itemId.Matches(_metadata[datatypeId].UniqueIdProperty, i))
            .ToList();

        _log.Trace($"Got {results.Count} alerts from {name}");

        _log.Trace($"Returning {_log.CollectionSummary(results)}");

        return results;
    }

    #endregion

    #region Private methods

    private async Task ControlRequestsAsync(IAlertDatatypeMetadata metadata, bool shouldSend, CancellationToken ct = default)
    {
        // Datatypes not already keys in _defaultsSubmitted are skipped without logging.
        if (_defaultsSubmitted.ContainsKey(metadata.DatatypeId))
        {
            if (shouldSend)
            {
                // The default request applies the datatype's DefaultAlertParameters to every item,
                // under the default app id.
                var request = new CustomAlertRequestData(_defaultAppId, metadata.DatatypeId, ItemId.All, metadata.DefaultAlertParameters, AlertParameterType.Custom);
                await RegisterCustomAlertInMemoryAsync(request, metadata, ct);
                _defaultsSubmitted[metadata.DatatypeId] = true;
                _log.Info($"Successfully added default subscriber for {metadata.Name}");
            }
            else
            {
                // Delete any previous requests
                var requestSets = _customAlertRequests.Where(kvp => kvp.Key.DatatypeId == metadata.DatatypeId).ToList();
                // Both the matching entries and each request list are copied before looping, so
                // the loops walk a snapshot even if cancelling changes _customAlertRequests.
                foreach ((var key, var requests) in requestSets)
                {
                    foreach(var request in requests.ToList())
                    {
                        await CancelCustomAlertRequestAsync(request.ClientAppId, request.DatatypeId, request.ItemId, ct);
                    }
                }

                // The default app's ItemId.All request is cancelled explicitly after the
                // per-request loop, and only then is the datatype marked as having no defaults.
                await CancelCustomAlertRequestAsync(_defaultAppId, metadata.DatatypeId, ItemId.All, ct);
                _defaultsSubmitted[metadata.DatatypeId] = false;
                _log.Info($"Successfully removed default request for {metadata.Name}");
            }
        }
    }

    private async Task CancelAllClientRequestsAsync(CustomAlertRequest request, ClientAppId clientAppId, CancellationToken ct)
    {
        // A NoRecordsDeletedException only logs a warning and the in-memory removal still runs;
        // any other exception propagates and leaves the map untouched.
        try
        {
            // Cancel in DM
            await _analyticsDm.RemoveCustomAlertRequestAsync(request.RequestId, ct);
        }
        catch (NoRecordsDeletedException ex)
        {
            _log.Warning(request.DatatypeId, $"No client request {(request.ItemId.IsSpecific ? $"for item \"{request.ItemId}\"" : "")} by client {clientAppId} was found in the database");
        }

        var key = new SubscriptionKey(request.DatatypeId, request.ItemId);
        // The lock is held per SubscriptionKey and released when the method returns.
        using var lockObj = await _customAlertRequestsAccess.AcquireAsync(key, ct);

        // Removal matches on RequestId, so every entry in the list with that id is dropped.
        _customAlertRequests[key].RemoveAll(r => r.RequestId == request.RequestId);

        _log.Trace($"Successfully removed request {request.RequestId} from the scheduler");
    }

    #endregion
}
