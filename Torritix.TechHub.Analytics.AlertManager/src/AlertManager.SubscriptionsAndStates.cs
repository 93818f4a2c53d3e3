/*
 * Manages alert subscriptions, custom alert requests and per-datatype states for the alert
 * manager. Each public method swaps the caller's token for the one from LinkToken and waits for
 * notification support to start before doing its work. Custom requests are held in
 * _customAlertRequests, keyed by datatype and item, and guarded per key by
 * _customAlertRequestsAccess. States are held in _datatypeStates. SetDatatypeStateInternalAsync
 * checks the role, persists admin changes, brings real-time request sets into line through
 * ControlRequestsAsync, then stores the state and raises DatatypeStateChanged. Cancelling the last
 * custom request for a datatype tries to move that datatype back to Enabled.
 */
using System.Collections.Concurrent;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// The AlertManager class is responsible for aggregating together the contributions from all the alert
/// enabled datatypes on a given system and exposes a single IAlert interface that clients can use
/// to access supported alert datatypes.
/// </summary>
public partial class AlertManager
    : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    /// <summary>
    /// Removes one client's custom request for a datatype and item, first from the database and
    /// then from memory. Afterwards, if no item of that datatype has a request left, it asks for
    /// the Enabled state.
    /// </summary>
    public async Task CancelCustomAlertRequestAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        CancellationToken ct)
    {
        // Every later await in the method observes the token from LinkToken, and the linked source
        // is disposed when the method returns.
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        // No request lookup or state change happens until notification support has started.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        /* Remove this subscription */
        CustomAlertRequest? request = null;
        var subscriptionKey = new SubscriptionKey(datatypeId, itemId);
        try
        {
            // The lock is taken per datatype and item pair, so cancellations for other pairs can
            // proceed in parallel.
            using (await _customAlertRequestsAccess.AcquireAsync(subscriptionKey, ct))
            {
                if (!_customAlertRequests.TryGetValue(subscriptionKey, out var subscriptions))
                {
                    throw new KeyNotFoundException(
                        $"Cannot unsubscribe client {clientAppId} from datatype {datatypeId} with no requests");
                }

                // Only the first request from this client under the key is taken and removed.
                request = subscriptions.FirstOrDefault(x => x.ClientAppId == clientAppId);
                if (request == null)
                {
                    throw new DtpException("No request found");
                }

                // The database delete runs before the in-memory removal. If it fails with anything
                // other than NoRecordsDeletedException, the request stays in memory.
                await _analyticsDm.RemoveCustomAlertRequestAsync(request.RequestId, ct);
                _customAlertRequests[subscriptionKey].RemoveAll(
                    r => r.RequestId == request.RequestId);
            }
        }
        catch (NoRecordsDeletedException)
        {
            // The database call that throws this exception runs only after request has been
            // assigned, so request is set here.
            _log.Warning(
                $"No record for {request.DatatypeId} " +
                $"{(request.ItemId.IsSpecific ? $"and item id {request.ItemId}" : "")} by client " +
                $"{clientAppId} was found in the database");

            /* The request didn't exist in the database, perhaps someone did a delete... no worries */
            using (await _customAlertRequestsAccess.AcquireAsync(subscriptionKey, ct))
            {
                // The lock is acquired again because the first one was released when the exception
                // left its using block.
                _customAlertRequests[subscriptionKey].RemoveAll(r => r.RequestId == request.RequestId);
            }
        }
        catch (Exception e)
        {
            const string error = "Failed to cancel a request by client";
            _log.Error(error)
                .Debug(e,
                    $"{error} {clientAppId} {datatypeId}{(itemId.IsSpecific ? $" {itemId}" : "")}");
            // The KeyNotFoundException and DtpException thrown above also land here, so callers
            // receive them wrapped in an AggregateException.
            throw new AggregateException(error, e);
        }

        /* If there are no more requests, the datatype returns to being enabled */
        try
        {
            using (await _customAlertRequestsAccess.AcquireAsync(subscriptionKey, ct))
            {
                // Every key for the datatype is scanned, whatever its item. For example, an empty
                // list under (D, item1) with one request under (D, All) leaves the state
                // unchanged. Keys whose lists were emptied still exist but do not count.
                if (!_customAlertRequests.Any(kvp => kvp.Key.DatatypeId == subscriptionKey.DatatypeId &&
                                                    kvp.Value.Any()))
                {
                    // The state change runs as UserRole.NonAdmin. It is refused if the datatype is
                    // Disabled, since only Admin may leave that state.
                    await SetDatatypeStateInternalAsync(subscriptionKey.DatatypeId, DatatypeState.Enabled,
                        UserRole.NonAdmin, ct);
                }
            }
        }
        catch (Exception e)
        {
            // Failure here is logged and not rethrown, so the cancellation itself still completes
            // normally.
            _log.Error(e,
                $"Failed to return the datatype state to {DatatypeState.Enabled} after removing the " +
                $"last custom request");
        }
    }
        
    /// <summary>
    /// Subscribes with the caller's own alert parameters. The checks and the registration are
    /// handled by SubscribeForAlertsInternalAsync.
    /// </summary>
    public async Task SubscribeForCustomAlertsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        IObserver<IAlertDatatypeItem> observer,
        TimeSpan duration,
        CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await SubscribeForAlertsInternalAsync(clientAppId, datatypeId, itemId, parameters, observer,
            duration, ct);
    }

    public async Task SubscribeForDefaultAlertsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IObserver<IAlertDatatypeItem> observer,
        TimeSpan duration,
        CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // The datatype's DefaultAlertParameters are used. If the datatype is not in
        // AvailableDatatypeMetadata, null is passed as the parameters.
        await SubscribeForAlertsInternalAsync(clientAppId, datatypeId, itemId,
            AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId)
                ?.DefaultAlertParameters, observer, duration, ct);
    }

    public async Task UnsubscribeFromAlertsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId, 
        ItemId itemId,
        IAlertParameters parameters,
        CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await UnsubscribeFromAlertsInternalAsync(clientAppId, datatypeId, itemId, parameters, ct)
            .ConfigureAwait(false);
    }

    public async Task UnsubscribeFromAlertsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Null parameters are passed here, unlike the overload above, which forwards the caller's
        // parameters.
        await UnsubscribeFromAlertsInternalAsync(clientAppId, datatypeId, itemId, null, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Removes the client from every observer collection that GetObserversToRemoveAsync returns.
    /// </summary>
    public async Task UnsubscribeClientAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // The collections are gathered before _observersAccess is taken, and the removals happen
        // under it.
        var removals = await GetObserversToRemoveAsync(clientAppId, ct);

        using (await _observersAccess.DisposableWaitAsync(ct).ConfigureAwait(false))
        {
            foreach (var (_, observers) in removals)
            {
                // A false result means the collection did not hold the client. It is logged and
                // the loop moves on to the remaining collections.
                if (!observers.Remove(clientAppId))
                {
                    _log.Error(
                            "INVALID CONFIGURATION: Client is not subscribed to the datatypeId even though " +
                            "an observer was found");
                }
            }
        }
    }

    public async Task<IEnumerable<AlertSubscription>> RetrieveSubscriptionsRequestsForClientAsync(
        ClientAppId clientAppId,
        CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            
        // The data manager returns an asynchronous sequence. A null result is treated as having no
        // subscriptions and gives an empty sequence.
        var result = _analyticsDm.RetrieveAlertSubscriptionRequestsForClientAsync(clientAppId, ct);
        if (result == null)
        {
            _log.Debug($"The application {clientAppId} doesn't subscribe to any alert.");
            return Enumerable.Empty<AlertSubscription>();
        }

        // The sequence is materialised into a list, so the caller gets a fully read result.
        return await result.ToListAsync(ct).ConfigureAwait(false);
    }

    public async Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await SetDatatypeStateInternalAsync(datatypeId, state, role, ct);
    }

    public async Task<DatatypeState> GetDatatypeStateAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        using var linkedToken = LinkToken(ct);
        ct = linkedToken.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Throws KeyNotFoundException for a datatype that has no entry in _datatypeStates.
        return GetDatatypeStateInternal(datatypeId);
    }

    /// <summary>
    /// The steps run in this order: the guards, a read of the previous state, the role check, the
    /// admin-only persist and request control, the local update, then the event. A throw at any
    /// step stops the later ones.
    /// </summary>
    private async Task SetDatatypeStateInternalAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
    {
        if (AvailableDatatypeMetadata == null)
        {
            throw new DtpException(
                "Cannot call SetDatatypeStateAsync before the collectors have been started.");
        }

        // Throws ArgumentException when the datatype has no metadata.
        var metadata = GetMetadata(datatypeId)
                       ?? throw new ArgumentException("No metadata corresponds to id datatypeId", nameof(datatypeId));

        var previousState = default(DatatypeState);
        // The lock is held only while reading the previous state. GetDatatypeStateInternal throws
        // KeyNotFoundException for a datatype with no state entry yet.
        using (await _datatypeStatesAccess.AcquireAsync(datatypeId, ct))
        {
            /* This call also validates that the datatypeId is known */
            previousState = GetDatatypeStateInternal(datatypeId);
        }

        /* Changes to/from disabled must be authorised by the user */
        if (previousState == DatatypeState.Disabled || state == DatatypeState.Disabled)
        {
            // Any change whose old or new state is Disabled needs Admin, including Disabled to
            // Disabled. For example, Disabled to Enabled as NonAdmin throws
            // ConfigurationException, while Enabled to Dormant as NonAdmin passes.
            if (role != UserRole.Admin)
            {
                throw new ConfigurationException(
                    $"A caller with role {role} cannot change a datatype from/to {DatatypeState.Disabled}");
            }
        }

        /* If an administrative change, persist the setting to the database */
        if (role == UserRole.Admin)
        {
            try
            {
                // A false result from the update becomes a DtpException, and the catch below logs
                // it and rethrows it.
                if (!await _analyticsDm.UpdateDatatypeStateAsync(datatypeId, state, ct))
                {
                    throw new DtpException(
                        "The admin state change was not persisted to the DB");
                }
            }
            catch (Exception e)
            {
                _log.Error(e, "Failed to persist admin state change");
                throw;
            }

            /* Ensure that if the state is changed, it's done in a reasonably sane way */
            if (metadata.AlertType == AlertType.RealTime)
            {
                // This runs after the database update and before the local state is written. If it
                // throws, the database holds the new state while _datatypeStates keeps the old
                // one.
                await ControlRequestsAsync(metadata, state, ct);
            }
        }

        /* Update the local state */
        try
        {
            /* Never call unsubscribe when transitioning Enabled -> Dormant.  The clients
             * will know that we're no longer going to issue alerts, so the Analytics plugin
             * doesn't need to be called.
             * Special case - don't allow a transition from enabled -> dormant if there's an active request */
            if (metadata.AlertType == AlertType.RealTime &&
                previousState == DatatypeState.Enabled &&
                state == DatatypeState.Dormant &&
                _customAlertRequests.Any(kvp => kvp.Key.DatatypeId == datatypeId && kvp.Value.Any()))
            {
                // The refusal returns without an exception, without changing _datatypeStates and
                // without raising DatatypeStateChanged.
                _log.Info(
                    $"Ignoring request for {metadata.Name} to become dormant as it is " +
                    $"currently enabled with active requests");
                return;
            }
            _datatypeStates[datatypeId] = state;
        }
        catch (Exception e)
        {
            _log.Error("Failed to change the state of a datatype").Debug(datatypeId, e);
            throw;
        }

        /* Notify any listeners that the state has changed */
        if (DatatypeStateChanged != null)
        {
            // The event is raised even when the new state equals the previous one.
            await DatatypeStateChanged.SafeInvokeAsync(this, new DatatypeStateChangedEventArgs(datatypeId, previousState, state));
        }
    }

    /// <summary>
    /// Reads the stored state and throws KeyNotFoundException when the datatype has none.
    /// </summary>
    private DatatypeState GetDatatypeStateInternal(DatatypeId datatypeId)
    {
        if (!_datatypeStates.TryGetValue(datatypeId, out var state))
        {
            throw new KeyNotFoundException(
                $"Unknown datatype {datatypeId} - it may not have been discovered yet");
        }

        return state;
    }

    /// <summary>
    /// Ensures that the DB is left in a consistent state after the datatype admin state changes
    /// </summary>
    private async Task ControlRequestsAsync(IAlertDatatypeMetadata metadata, DatatypeState newState, CancellationToken ct)
    {
        using var _ = DebugEx.TraceEntryAndExit();
        try
        {
            // A datatype with no entry counts as not having its default request submitted.
            var defaultSubmitted = _defaultsSubmitted.TryGetValue(metadata.DatatypeId, out var b) && b;
            // Enabled submits the default request only if none is in place, so a repeat Enabled
            // does nothing. Dormant drops an existing default request. Disabled drops the default
            // request and then removes every request for the datatype.
            if (newState == DatatypeState.Enabled && !defaultSubmitted)
            {
                // Enabled needs the default request in the database, and it is submitted only
                // once.
                await SubmitDefaultRequestAsync();
            }
            else if (newState == DatatypeState.Dormant && defaultSubmitted)
            {
                // Going back to Dormant removes the default request but keeps any custom requests.
                await DeleteDefaultRequestAsync();
            }
            else if (newState == DatatypeState.Disabled)
            {
                if (defaultSubmitted)
                {
                    await DeleteDefaultRequestAsync();
                }
                await CancelAllRequestsForDatatypeAsync();
            }
        }
        catch (Exception e)
        {
            _log.Error("Failed to perform an admin config operation")
                .Debug(e, "Performing an admin config operation");
            throw;
        }

        // The default request runs the datatype's default parameters for all items under the
        // default app id; it lives in memory only, as the datatype state it follows is stored.
        async Task SubmitDefaultRequestAsync()
        {
            // The default request runs under _defaultAppId, for ItemId.All, with the metadata's
            // DefaultAlertParameters.
            await RegisterCustomAlertInMemoryAsync(
                new CustomAlertRequestData(_defaultAppId, metadata.DatatypeId, ItemId.All, metadata.DefaultAlertParameters),
                metadata, ct);
            // The flag is set only after registration succeeds. If registration throws, the flag
            // stays false and a later Enabled tries again.
            _defaultsSubmitted[metadata.DatatypeId] = true;
        }

        async Task DeleteDefaultRequestAsync()
        {
            // With store false, the default requests are stopped and dropped from memory without
            // touching the database.
            await RemoveRequestsAsync(r => r.ClientAppId == _defaultAppId, store: false);
            _defaultsSubmitted[metadata.DatatypeId] = false;
        }

        // The predicate matches every request under every key of this datatype, and store true
        // also deletes their database rows.
        Task CancelAllRequestsForDatatypeAsync() => RemoveRequestsAsync(r => true, store: true);

        async Task RemoveRequestsAsync(Predicate<CustomAlertRequest> match, bool store)
        {
            // The keys are copied with ToList so that the loop does not enumerate the live key
            // collection while awaiting.
            foreach (var key in _customAlertRequests.Keys.Where(k => k.DatatypeId == metadata.DatatypeId).ToList())
            {
                using (await _customAlertRequestsAccess.AcquireAsync(key, ct))
                {
                    // FindAll returns a separate list, so stopping requests and awaiting database
                    // calls do not disturb the list being walked.
                    foreach (var request in _customAlertRequests[key].FindAll(match))
                    {
                        // Each request is stopped before its database row is deleted.
                        request.Stop();
                        if (store)
                        {
                            try
                            {
                                await _analyticsDm.RemoveCustomAlertRequestAsync(request.RequestId, ct);
                            }
                            catch (NoRecordsDeletedException)
                            {
                                // A request that was only held in memory has no row to delete.
                            }
                        }
                    }
                    // The list stays under its key even when this leaves it empty.
                    _customAlertRequests[key].RemoveAll(match);
                }
            }
        }
    }

    /// <summary>
    /// For an unknown datatype, GetDatatypeStateInternal throws KeyNotFoundException before the
    /// Disabled check runs.
    /// </summary>
    private void ThrowIfDisabledDatatype(DatatypeId datatypeId)
    {
        ThrowIfDisabledDatatype(datatypeId, GetDatatypeStateInternal(datatypeId));
    }

    private void ThrowIfDisabledDatatype(DatatypeId datatypeId, DatatypeState state)
    {
        if (state == DatatypeState.Disabled)
        {
            // The exception is created and logged through CreateExceptionAndLog with this class's
            // logger, then thrown.
            throw $"The datatype {datatypeId} is currently disabled ".CreateExceptionAndLog<DisabledDatatypeException>(_log);
        }
    }

    /// <summary>
    /// Waits its turn on the running-alert key, then looks up the cache or data manager. It returns
    /// the data found if the date predicate holds now or the data is non-empty, and an empty
    /// sequence otherwise.
    /// </summary>
    private async Task<IEnumerable<IAlertDatatypeItem>> WaitForRunningAlertAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        CacheKey cacheKey,
        RunningAlertKey actualKey,
        Func<DateTimeOffset, bool> datePredicate,
        CancellationToken ct)
    {
        // The lock for actualKey is held until the method returns, so only one caller at a time
        // does this lookup for that key.
        using var _ = await _runningAlertsAccess.AcquireAsync(actualKey, ct);

        // Perhaps the prior request has finished
        var cachedData = await CheckCacheOrDataManagerAsync(cacheKey, clientAppId, datatypeId, itemId,
            fromTime, toTime, ct);
        if (cachedData != null)
        {
            // For example, a non-empty result is returned whatever the predicate says. A null
            // result always ends in the empty sequence.
            if (datePredicate(DateTimeOffset.Now) || cachedData.Any())
            {
                return cachedData;
            }
        }

        return Enumerable.Empty<IAlertDatatypeItem>();
    }

    /// <summary>
    /// Performs the lookup without any lock, and only when the date predicate holds now. Otherwise,
    /// or when the lookup returns null, it gives an empty sequence.
    /// </summary>
    private async Task<IEnumerable<IAlertDatatypeItem>> CheckForCachedDataAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        CacheKey cacheKey,
        Func<DateTimeOffset, bool> datePredicate,
        CancellationToken ct)
    {
        IEnumerable<IAlertDatatypeItem>? cachedData = null;

        // Happy path, there's anything we have can bypass and return immediately
        if (datePredicate(DateTimeOffset.Now))
        {
            cachedData = await CheckCacheOrDataManagerAsync(cacheKey, clientAppId, datatypeId, itemId,
                fromTime, toTime, ct);
        }

        if (cachedData != null)
        {
            return cachedData;
        }

        return Enumerable.Empty<IAlertDatatypeItem>();
    }
}
