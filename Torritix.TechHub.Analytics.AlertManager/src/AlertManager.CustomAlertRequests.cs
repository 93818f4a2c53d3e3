using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using IAlertManager = Torritix.TechHub.Analytics.Interfaces.IAlertManager;
using Newtonsoft.Json;


#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
#pragma warning disable CA1031 // Do not catch general exception types

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager, IInitializationNotificationSupport, IDatatypeStateManagement
{
    #region Custom alert registration

    /// <summary>
    /// Determines whether to store the request to database or not
    /// </summary>
    private enum DatabaseBehavior
    {
        DoNotStore,
        Store
    }
    #endregion

    private async Task<IEnumerable<IAlertDatatypeItem>> RunDailyAlertInternalAsync(
        ClientAppId? clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly alertDate,
        IAlertParameters? parameters, AlertParameterType alertParameterType,
        ComputedAlertType computedAlertType, CancellationToken ct)
    {
        IEnumerable<IAlertDatatypeItem> ranAllResult;

        // We need to make sure that all datatypes have consistent results.

        // From and to are both local midnights, each with the offset of its own day, so the window
        // is exactly one calendar day, 23 or 25 hours long on a daylight-saving change. For
        // example, a date of 2 May gives 2 May 00:00 up to, but not including, 3 May 00:00.
        var from = new DateTimeOffset(alertDate.ToDateTime(TimeOnly.MinValue));
        var to = new DateTimeOffset(alertDate.AddDays(1).ToDateTime(TimeOnly.MinValue)); // Note: End time is exclusive

        ValidateTimeParameters(from, to, _log);

        // The cache key has no item id, so all-items and specific-item results share one entry.
        // The running-alert key does include the item, so locking stays per item.
        var cacheKey = new CacheKey(datatypeId, alertDate, parameters);
        var itemAlertKey = new RunningAlertKey(datatypeId, itemId, alertDate, parameters);

        IDisposable? locked = null;
        IDisposable? lockedAll = null;

        // Both locks are released only in the finally below, so a fresh run holds them for its
        // full duration and every waiter on the same key blocks until the cache has been updated.
        try
        {
            // Check quickly whether an alert for this datatype is already being run.  If it is, we'll
            //  wait for that alert to finish running and then use the cacheKey to retrieve it
            if (!_runningAlertsAccess.TryAcquire(itemAlertKey, out locked))
            {
                // Another caller holds this exact datatype, item, date and parameters key. The
                // wait gets its result from that run; if it comes back empty we fall through and
                // try the other sources ourselves.
                var result = await WaitForRunningAlertAsync(clientAppId, datatypeId, itemId, from, to,
                        cacheKey, itemAlertKey, IsNotOnDate(alertDate), ct);

                if (result.Any())
                {
                    _log.Debug($"Fulfilling {clientAppId} request for {datatypeId}" +
                               $"{(itemId.IsSpecific ? $" and itemId {itemId}" : "")} from a concurrently ran alert");
                    return result;
                }
            }

            // Now acquire a lock on the 'for all items' alert, if needed
            var allItemsKey = new RunningAlertKey(datatypeId, ItemId.All, alertDate, parameters);

            // A request for one specific item also takes the all-items lock. If an all-items run
            // is in progress for the same datatype, date and parameters, its result is used. With
            // ItemId.All this step is skipped, because the first lock already covers that key.
            if (itemId.IsSpecific && !_runningAlertsAccess.TryAcquire(allItemsKey, out lockedAll))
            {
                ranAllResult = await WaitForRunningAlertAsync(clientAppId, datatypeId, itemId, from, to,
                        cacheKey, allItemsKey, IsNotOnDate(alertDate), ct);

                if (ranAllResult.Any())
                {
                    _log.Debug($"Fulfilling {clientAppId} request for {datatypeId}" +
                               $"{(itemId.IsSpecific ? $" and itemId {itemId}" : "")} from a concurrently ran alert for all items");
                    return ranAllResult;
                }
            }

            // Check to see if an alert was recently ran and ended up in the cache
            var cachedResult = await CheckForCachedDataAsync(clientAppId, datatypeId, itemId,
                from, to, cacheKey, IsNotOnDate(alertDate), ct);

            if (cachedResult.Any())
            {
                _log.Debug($"Fulfilling {clientAppId} request for {datatypeId}" +
                           $"{(itemId.IsSpecific ? $" and itemId {itemId}" : "")} from a previously cached or stored alert");
                return cachedResult;
            }

            // Nothing is running and nothing's cached, so run our own alert
            _log.Debug($"Fulfilling {clientAppId} request for {datatypeId}" +
                       $"{(itemId.IsSpecific ? $" and itemId {itemId}" : "")} from a fresh alert");

            // Reached only when no concurrent run and no cache entry gave results. An empty result
            // from either source counts as a miss, not as an answer.
            return await RunAlertAndUpdateCacheAsync(clientAppId, datatypeId, itemId, from, to,
                parameters, cacheKey, alertParameterType, computedAlertType, ct);
        }
        finally
        {
            locked?.Dispose();
            lockedAll?.Dispose();
        }
    }

    /// <inheritdoc/>
    public async Task<CustomAlertRequestId> SubmitCustomAlertRequestAsync(CustomAlertRequestData customAlertRequest, CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Submitted requests live only in memory and are not saved to the data manager.
        return await RegisterCustomRealtimeAlertRequestInternalAsync(customAlertRequest, DatabaseBehavior.DoNotStore, ct);
    }

    /// <inheritdoc/>
    public async Task<CustomAlertRequestId> RegisterCustomAlertRequestAsync(CustomAlertRequestData customAlertRequest, CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Registered requests are also saved. If the save fails, the in-memory entry is rolled
        // back before the exception propagates.
        return await RegisterCustomRealtimeAlertRequestInternalAsync(customAlertRequest, DatabaseBehavior.Store, ct);
    }

    /// <summary>
    /// After this returns, the compiler treats _analyticsDm as non-null for the rest of the caller.
    /// </summary>
    [MemberNotNull(nameof(_analyticsDm))]
    private void ValidateDataManagerDependency()
    {
        if (_analyticsDm == null)
        {
            throw new PluginNotReadyException("The Data Manager dependency has not been initialized yet"); //#Resource
        }
    }

    private async Task<CustomAlertRequestId> RegisterCustomRealtimeAlertRequestInternalAsync(CustomAlertRequestData customAlertRequest, DatabaseBehavior behavior, CancellationToken ct)
    {
        ValidateDataManagerDependency();

        var metadata = GetMetadata(customAlertRequest.DatatypeId);

        // Custom parameters are accepted only for aggregated real-time datatypes. Any other alert
        // type is rejected before state changes or registration happen.
        if (metadata.AlertType != AlertType.RealTime)
        {
            throw new InvalidOperationException(
                $"Cannot create custom parameters for {metadata.Name} alerts of alert type {metadata.AlertType}");
        }

        var datatypeState = GetDatatypeStateInternal(metadata.DatatypeId);
        ThrowIfDisabledDatatype(metadata.DatatypeId, datatypeState);

        // Ensure datatype metadata is downloaded so the client code knows what they can request
        if (datatypeState == DatatypeState.Dormant)
        {
            _log.Info($"{nameof(RegisterCustomRealtimeAlertRequestInternalAsync)}: Marking datatype {metadata.DatatypeId} as {DatatypeState.DormantRequest} now that it has been requested.");
            await SetDatatypeStateInternalAsync(metadata.DatatypeId, DatatypeState.DormantRequest, UserRole.NonAdmin, ct).ConfigureAwait(false);
        }


        var request = await RegisterCustomAlertInMemoryAsync(customAlertRequest, metadata, ct)
            .ConfigureAwait(false);

        if (behavior == DatabaseBehavior.Store)
        {
            // Saving comes after in-memory registration, so the request is already live and its
            // expiry watch has started when the save runs.
            await SaveCustomAlertRequestAsync(customAlertRequest, request, ct);
        }

        _log.Info($"Returning request ID {request.RequestId} to client app {request.ClientAppId}");

        return request.RequestId;
    }

    private async Task SaveCustomAlertRequestAsync(CustomAlertRequestData customAlertRequest, CustomAlertRequest request, CancellationToken ct)
    {
        try
        {
            _log.Info($"Saving the request with id {request.RequestId} to the data manager...");
#nullable disable
            await _analyticsDm.SaveCustomAlertRequestAsync(customAlertRequest, ct);
#nullable restore
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Failed to store the custom alert request to the database");
            try
            {
                // Uh oh. We failed to store the request in the database. We know there is an item that has been stored in the dictionary at this point
                // so we need to ensure that we remove it, since the client won't know if it's valid, since it didn't succeed.

                var key = new SubscriptionKey(request.DatatypeId, request.ItemId);

                using (await _customAlertRequestsAccess.AcquireAsync(key, ct))
                {
                    _customAlertRequests[key].RemoveAll(r => r.RequestId == request.RequestId);
                }
            }
            catch (Exception rollbackException)
            {
                var message = $"Failed to fully rollback the custom alert request {request.RequestId}";

                _log.Error(message).Debug(request.DatatypeId, rollbackException, message);

                // We really don't know what happened at this point, so we need to throw up
                throw new AggregateException(ex, rollbackException);
            }
            // Reached only after a successful rollback; the original save exception is rethrown
            // unchanged.
            throw;
        }
    }

    private async Task SaveAlertSubscriptionRequestAsync(ClientAppId clientAppId, AlertSubscription alertSubscription, CancellationToken ct)
    {
        try
        {
            _log.Trace(alertSubscription.DatatypeId, $"Saving the subscription with item id {alertSubscription.ItemId} to the Data Manager...");
#nullable disable
            await _analyticsDm.SaveAlertSubscriptionRequestAsync(clientAppId, alertSubscription, ct);
#nullable restore
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Failed to store the alert subscription to the database");
            throw;
        }
    }

    private async Task<CustomAlertRequest> RegisterCustomAlertInMemoryAsync(CustomAlertRequestData customAlertRequest, IAlertDatatypeMetadata metadata, CancellationToken ct)
    {
        var request = new CustomAlertRequest(customAlertRequest, _log);

        _log.Info($"Prepared client app {request.ClientAppId} request {request.RequestId} for datatype {metadata.Name}.");
        _log.Trace("Request details: " + JsonConvert.SerializeObject(request, Formatting.Indented));

        // On expiry the request is cancelled with the manager-wide token, not the caller's token,
        // because the caller's token may be gone long before expiry. Failures are only logged,
        // since nothing awaits this callback.
        request.WatchExpiry(async r =>
        {
            try
            {
                _log.Info($"Removing expired request {r.RequestId} for {r.DatatypeId} by {r.ClientAppId}");
                // The cancel is addressed by client, datatype and item, not by request id. That
                // matches, because each client has at most one request per key.
                await CancelCustomAlertRequestAsync(r.ClientAppId, r.DatatypeId, r.ItemId, _tokenSource.Token);
                r.Stop();
            }
            catch (Exception ex)
            {
                _log.Warning($"An exception occurred while handling an expired collection request: {ex}");
            }
        });

        _log.Info($"Adding request {request.RequestId} to custom alerts...");
        var key = new SubscriptionKey(request.DatatypeId, request.ItemId);
        // The duplicate check and the add happen under the same per-key lock, so two concurrent
        // requests from one client for the same key cannot both pass the check.
        using (await _customAlertRequestsAccess.AcquireAsync(key, ct))
        {
            if (_customAlertRequests.TryGetValue(key, out var existingRequests))
            {
                var existing = existingRequests.FirstOrDefault(x => x.ClientAppId == request.ClientAppId);
                if (existing != null)
                {
                    // The request object was already built and its expiry watch started before
                    // this throw, so the watch is stopped here before the request is rejected.
                    request.Stop();
                    throw new DuplicateRequestException($"Client {request.ClientAppId} already has custom parameters for {metadata.Name}");
                }
            }
            // Otherwise, add the request to the list of custom alert requests.
            _customAlertRequests.TryAdd(key, []);
            _customAlertRequests[key].Add(request);
        }

        return request;
    }

    /// <inheritdoc/>
    public async Task CancelAllClientRequestsAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        try
        {
            var aggregator = new ExceptionAggregator();
            var requests = new List<CustomAlertRequest>();

            // First gather all requests from this client.
            var keys = _customAlertRequests.Keys.ToList();
            foreach (var key in keys)
            {
                using (await _customAlertRequestsAccess.AcquireAsync(key, ct))
                {
                    requests.AddRange(_customAlertRequests[key].
                        Where(x => x.ClientAppId == clientAppId));
                }
            }

            // Cancel all the client requests
            foreach (var request in requests)
            {
                // Each cancel is attempted even if an earlier one fails. All failures are raised
                // together at the end.
                await aggregator.ExecuteAsync(async () =>
                    await CancelCustomAlertRequestAsync(request.ClientAppId, request.DatatypeId, request.ItemId, ct));
            }

            aggregator.ThrowIfExceptionsPresent("Failures occurred while removing all client requests");
        }
        catch (Exception ex) when (ex is not AggregateException)
        {
            var message = "Failed to cancel requests by client";
            _log.Error(message).Debug(ex, $"{message} {clientAppId}");
            throw new AggregateException(message, ex);
        }

    }
}
