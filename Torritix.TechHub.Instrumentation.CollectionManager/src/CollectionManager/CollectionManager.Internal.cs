using System.Collections.Concurrent;
using System.Threading.Channels;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

/// <summary>
/// The collection manager's own steps that its other parts call: registering requests, changing a
/// datatype's state under its writer lock, the startup of the base aggregator, the configuration
/// profiles, the stored requests, the cache and the collectors' value changes.
/// </summary>
public sealed partial class CollectionManager
{
    /// <summary>
    /// Raised when the collection manager's own initialization state changes.
    /// </summary>
    public new event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <summary>
    /// The collections that have been collected and handed on to be saved, newest last.
    /// </summary>
    internal readonly CollectionQueue CollectionsBeingProcessed = new();

    /// <summary>
    /// Keeps the latest <see cref="Capacity"/> collections handed on; an older one is dropped when a
    /// new one arrives.
    /// </summary>
    internal sealed class CollectionQueue
    {
        private const int Capacity = 100;

        private readonly Channel<(CollectionRequestId RequestId, List<ICollectionDatatypeItem> Items)> _collections =
            Channel.CreateBounded<(CollectionRequestId, List<ICollectionDatatypeItem>)>(
                new BoundedChannelOptions(Capacity) { FullMode = BoundedChannelFullMode.DropOldest });

        public ValueTask Enqueue((CollectionRequestId RequestId, List<ICollectionDatatypeItem> Items) collection, CancellationToken ct)
            => _collections.Writer.WriteAsync(collection, ct);
    }

    /// <summary>
    /// Creates the request (which checks its reason, interval and collector), stores it when asked to,
    /// and hands it to the scheduler.
    /// </summary>
    private async Task<CollectionRequestId> RegisterCollectionRequestInternalAsync(CollectionRequestData collectionRequest,
        DatabaseBehavior databaseBehavior, CancellationToken ct)
    {
        var request = new CollectionRequest(this, collectionRequest);

        if (databaseBehavior == DatabaseBehavior.Store)
        {
            ValidateDataManagerDependency();
            await _instrumentationDm.SaveCollectionRequestAsync(collectionRequest, ct).ConfigureAwait(false);
        }

        await _scheduler.SubmitAsync(request, ct).ConfigureAwait(false);
        _log.Trace(request.DatatypeId, $"Registered request {request.RequestId} of client {request.ClientAppId}: {request}");

        return request.RequestId;
    }

    /// <summary>
    /// Changes the state of the datatype while holding its writer lock, so no collection of it runs
    /// meanwhile.
    /// </summary>
    private async Task SetDatatypeStateInternalAsync(DatatypeId datatypeId, DatatypeState state, UserRole role,
        CancellationToken ct)
    {
        using var writerLock = await _datatypeStatesAccess.AcquireWriterAsync(datatypeId, ct);
        await LockFreeSetDatatypeStateInternalAsync(datatypeId, state, role, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The base aggregator is initialized once the collectors and their metadata are registered.
    /// </summary>
    private void OnBaseInitialized(InitializationState state)
    {
        if (state != InitializationState.Initialized)
        {
            return;
        }

        _baseInitialized = true;
        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }
    }

    private void RegisterForInitializationStateChanges(EventHandler<InitializationStateEventArgs> handler)
    {
        base.InitializationStateNotification += handler;
    }

    /// <summary>
    /// The base aggregator's current initialization state.
    /// </summary>
    private ValueTask<InitializationState> WhenInitializedAsync() => base.GetCurrentInitializationStateAsync();

    private void ValidateDataManagerDependency()
    {
        if (_instrumentationDm is null)
        {
            throw new PluginNotReadyException("The instrumentation data manager is not available yet");
        }
    }

    /// <summary>
    /// The datatype states of the default configuration profile, then those of the active legacy profiles.
    /// </summary>
    private async Task<Dictionary<DatatypeId, StateAndInfo>> BuildConfigurationProfileDatatypeToStateListAsync(CancellationToken ct)
    {
        var datatypeToStateCollection = await GatherDatatypeStateInformation(ct).ConfigureAwait(false);
        await ProcessLegacyProfilesAsync(datatypeToStateCollection, ct).ConfigureAwait(false);
        return datatypeToStateCollection;
    }

    /// <summary>
    /// The requests that an earlier pass registered for an application of a profile are removed, so
    /// the pass that follows registers each one anew instead of failing on a duplicate.
    /// </summary>
    private async Task ApplyProfileToSingleAppAsync(Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection,
        CancellationToken ct)
    {
        foreach (var appId in datatypeToStateCollection.Values.Select(s => s.AppId).Where(a => !IsCurrentApp(a)).Distinct())
        {
            await _scheduler.RemoveRequestsAsync(appId, ItemId.All, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Once the collection manager has started, the configuration profiles' requests are in place.
    /// </summary>
    private async Task RestoreProfileRequestsAsync()
    {
        try
        {
            var ct = _tokenSource.Token;
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ApplyConfigurationProfiles(ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            _log.Trace("Restoring the profile requests was cancelled");
        }
        catch (Exception e)
        {
            _log.Error(e, "Restoring the profile requests");
        }
    }

    /// <summary>
    /// Hands the stored collection requests to the scheduler again; one that fails is logged and skipped.
    /// </summary>
    private async Task LoadCollectionRequestsAsync(CancellationToken ct)
    {
        ValidateDataManagerDependency();

        await foreach (var collectionRequest in _instrumentationDm.LoadCollectionRequestsAsync(ct).ConfigureAwait(false))
        {
            try
            {
                await RegisterCollectionRequestInternalAsync(collectionRequest, DatabaseBehavior.DoNotStore, ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.Error(collectionRequest.DatatypeId, $"Failed to restore request {collectionRequest.RequestId}")
                    .Debug(collectionRequest.DatatypeId, e, $"Restoring request {collectionRequest.RequestId}");
            }
        }
    }

    /// <summary>
    /// The cached items of the datatype that are no older than <paramref name="maximumAge"/>, or null
    /// when there are none.
    /// </summary>
    private List<(long RowId, ICollectionDatatypeItem DataItem)>? TryGetMostRecentDatatypeItems(DatatypeId datatypeId,
        TimeSpan maximumAge, bool traceHit)
    {
        var cached = _datatypeCache.Get(datatypeId, ItemId.All, maximumAge);
        if (cached.Count == 0)
        {
            return null;
        }

        if (traceHit)
        {
            _log.Trace(datatypeId, $"{cached.Count} item(s) retrieved from the cache");
        }

        return cached.Select(c => (c.rowId, c.datatype)).ToList();
    }

    /// <summary>
    /// A collector tells that a value of its datatype changed: the datatype is collected for the event
    /// client and saved. Events that arrive before the scheduler is initialized are kept and handled
    /// once it is.
    /// </summary>
    private void OnDatatypeValueChanged(object? sender, DatatypeValueChangedArg args)
    {
        if (!_schedulerInitialized)
        {
            lock (_earlyDatatypeValueChangedEvents)
            {
                if (!_schedulerInitialized)
                {
                    _earlyDatatypeValueChangedEvents.Value.Add((sender, args));
                    return;
                }
            }
        }

        var ct = _tokenSource?.Token ?? new CancellationToken(true);
        _ = Task.Run(async () =>
        {
            try
            {
                var request = new CollectionRequest(this,
                    CollectionRequestData.Create(_eventAppId, args.DatatypeId, args.ItemId, CollectionRequestId.New(),
                        args.Time, TimeSpan.Zero, TimeSpan.Zero, CollectionReason.EventBased));
                try
                {
                    await request.FulfillAsync(ct).ConfigureAwait(false);
                }
                finally
                {
                    request.Stop();
                }
            }
            catch (Exception e)
            {
                _log.Error(args.DatatypeId, "Failed to collect a changed datatype value")
                    .Debug(args.DatatypeId, e, "Collecting a changed datatype value");
            }
        }, ct);
    }
}
