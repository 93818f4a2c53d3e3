using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.CollectionManager;
/// <summary>
///   Plugin implementation that performs the following functions for the TechHub Instrumentation:
///   <list type="number">
///     <item>1. Schedules a single datatype collector to perform another collection at a later time.</item>
///     <item>2. Assigns priority for the datatype and resides in the data flow in order to route everything to the user.</item>
///     <item>3. Tracks on-demand requests and creates and maintains a timer to perform new on-demand collections to meet those requests.</item>
///     <item>4. Proxies call through to the security manager to do a secure request.</item>
///   </list>
/// </summary>
public sealed partial class CollectionManager : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>, IAgentPlugin, IFrameworkPlugin, ICollectionManager {
  /// <summary>
  ///   Unique callback for internal events that the collection manager wants to trigger when a requested expires.
  /// </summary>
  /// <param name="datatypeId">Datatype ID of the metadata instance that should watch the frequency for triggering a collection that the collector gets asked to run.</param>
  /// <returns>Task to signal when the callback is complete.</returns>
  // ReSharper disable once MemberCanBePrivate.Global
  public delegate Task DatatypeRequestsExpiredCallback(DatatypeId datatypeId);

  /// <summary>
  /// Sent when the watch loop has completed a pass and the results are ready to be logged.
  /// </summary>
  public class WatchLoopCompletedEventArgs : System.EventArgs {
    public WatchLoopCompletedEventArgs(IEnumerable<RequestKey> evaluated, IEnumerable<RequestKey> expired) {
      EvaluatedRequestKeys = evaluated;
      ExpiredRequestKeys = expired;
    }

    /// <summary>
    /// Requests that were still fresh enough to be ignored.
    /// </summary>
    public IEnumerable<RequestKey> EvaluatedRequestKeys { get; private init; }

    /// <summary>
    /// Requests where we were due to attempt collection.
    /// </summary>
    public IEnumerable<RequestKey> ExpiredRequestKeys { get; private init; }
  }
  /// <inheritdoc />
  public async Task WaitForCompletionAsync() {

    void LocalReadyToProcessDataEvent(Object? _, InitializationStateEventArgs e) {
      OnBaseInitialized(e.CurrentState);
    }

    // Registering before awaiting lets later state changes reach OnBaseInitialized as well.
    RegisterForInitializationStateChanges(LocalReadyToProcessDataEvent);

    // This doesn't recover from the error state but it doesn't appear we support recovery in the first place
    var state = await WhenInitializedAsync();
    // Covers the case where initialization finished before the handler was registered, so
    // OnBaseInitialized may run from both paths.
    if (state == InitializationState.Initialized) {
      OnBaseInitialized(state);
    }
  }

#if CLASHING_COPY // A second copy of CollectDatatypeHelperAsync; its callers match the one in CollectionManager.PluginApi.cs.
  // Returns cached data when fresh enough, otherwise runs one on-demand collection. Returns null
  // when nothing could be obtained.
  private async Task<List<(Int64, ICollectionDatatypeItem)>?> CollectDatatypeHelperAsync(DatatypeId datatypeId, ItemId itemId, TimeSpan maximumAge, ClientAppId clientAppId, CancellationToken ct)
  {
    // check if new data is available
    var cachedData = GetCachedData();
    if (cachedData is not null) {
      return cachedData;
    }

    // find the right plugin that can respond
    var request = new CollectionRequest(collector: null!, collectionRequest: new() {
      DatatypeId = datatypeId,
      ItemId = itemId
    });

    var found = await BeginLockAsync(request, ct);

    // Unsupported means no collector can answer, so the method returns null without collecting.
    if (found != DatatypeState.Unsupported) {
      // Activation sits in the try and deactivation in finally so a failed activation or a failed
      // or cancelled collection still releases its reference; otherwise the count would stay
      // above 0 and the collector would never be activated or deactivated again.
      try {
        await TryActivateOnDemandDatatypeAsync(found, request);

        // Data is not stored by the collection itself; it is read back below through
        // InternalGetCacheAsync, which also takes the client app ID.
        await TimeBoundedDataCollectionHelperAsync(request.Collector, datatypeId, itemId, DatabaseBehavior.DoNotStore, null, ct);
      } finally {
        await TryDeactivateOnDemandDatatypeAsync(found, request);
      }

      var data = await InternalGetCacheAsync(datatypeId: datatypeId, itemId: itemId, clientAppId: clientAppId, ct: ct);

      // An empty result after a collection is reported as null, the same as an unsupported
      // datatype.
      if (data.Count > 0) {
        return data;
      }
    }

    return null;

    List<(Int64, ICollectionDatatypeItem)>? GetCachedData() {
      try {
        var perf = new Performance();
        // Returns cached items no older than maximumAge. Any exception here is logged at debug
        // level and treated as a cache miss, so the caller falls through to a fresh collection.
        var cached = perf.MeasureExecution(() => _datatypeCache.Get(datatypeId, itemId, maximumAge));

        if (cached?.Any() == true) {
          _log.Trace($"{nameof(CollectDatatypeAsync)} {datatypeId}'s {cached.Count} item(s) retrieved from the cache in {perf.ExecutionTimeSpan.TotalMilliseconds} ms.");

          // Fire-and-forget: cached data is returned without waiting for the app-ID update.
          // PublishDataAsync catches its own exceptions, so the discarded task cannot fault
          // unobserved.
          _ = PublishDataAsync(cached, clientAppId, ct);

          return cached;
        }
      } catch (Exception e) {
        _log.Debug(ex: e, message: $"clientAppId({clientAppId}), datatypeId({datatypeId}), itemId({itemId}), maximumAge({maximumAge.TotalMilliseconds}ms)");
      }

      return null;
    }

    async Task PublishDataAsync(IEnumerable<(Int64 fieldId, ICollectionDatatypeItem item)> data, ClientAppId clientAppId, CancellationToken ct) {
      try {
        await _instrumentationDm.UpdateCollectionWithClientAppIdAsync(data.Select(x => new ItemAndAppIds<ICollectionDatatypeItem>(x.item, [clientAppId])), ct);

      } catch (Exception ex) {
        _log.Warning(ex, $"Failed to update this analysis with {clientAppId} app ID");
      }
    }

    async Task TryActivateOnDemandDatatypeAsync(DatatypeState lockedState, CollectionRequest r) {
      // Only dormant datatypes need waking; already active collectors are used as they are.
      if (lockedState != DatatypeState.Dormant) {
        return;
      }

      // Reference count of concurrent on-demand requests for a dormant datatype. Only the request
      // that moves the count from 0 to 1 activates the collector, so overlapping requests activate
      // it once. A negative count is treated as corrupt and reset to 0, which then also skips
      // activation for this request.
      if (_dormantOnDemandCollectionRefCount.AddOrUpdate(datatypeId, 1, (_, v) => {
        if (v < 0) {
          _log.Fatal($"The current ref count for {datatypeId} is {v} instead of being >= 0. Resetting ref count to 0.");
          return 0;
        }

        return v + 1;
      }) == 1) {
        _log.Info($"{nameof(CollectionManager)} performing {nameof(ICollector.OnActivateAsync)} for datatype {datatypeId} due to {clientAppId} on-demand request");
        await r.Collector.OnActivateAsync(datatypeId, ct);
      }
    }

    async Task TryDeactivateOnDemandDatatypeAsync(DatatypeState lockedState, CollectionRequest r) {
      if (lockedState != DatatypeState.Dormant) {
        return;
      }

      // Mirror of the activation count. Adding -1 for a missing key already yields 0, so that
      // request deactivates. Only the request that brings the count back to 0 deactivates, so a
      // collector still serving another on-demand request stays active.
      if (_dormantOnDemandCollectionRefCount.AddOrUpdate(datatypeId, -1, (_, v) => {
        if (v < 1) {
          _log.Fatal($"The current ref count for {datatypeId} is {v} instead of being > 0. Resetting ref count to 0.");
          return 0;
        }

        return v - 1;
      }) == 0) {
        _log.Info($"{nameof(CollectionManager)} performing {nameof(ICollector.OnDeactivateAsync)} for datatype {datatypeId} due to completion of {clientAppId} on-demand request");
        await r.Collector.OnDeactivateAsync(datatypeId, ct);
      }
    }
  }

#endif

  // ReSharper disable MemberCanBePrivate.Global
  public partial record RequestKey {
  }
  /// <summary>
  /// Whether collected data is stored to the database.
  /// </summary>
  private enum DatabaseBehavior {
    /// <summary>
    /// Collected data will be stored to the database.
    /// </summary>
    Store = 1,

    /// <summary>
    /// Collected data will not be stored to the database.
    /// </summary>
    DoNotStore
  }
}
