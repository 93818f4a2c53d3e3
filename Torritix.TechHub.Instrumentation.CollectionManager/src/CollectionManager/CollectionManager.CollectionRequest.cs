/*
 * Represents one collection request for a datatype and carries out a single collection round for
 * it. The constructor looks up the datatype's metadata on the owning manager, checks the reason,
 * checks the temporal values for scheduled requests, and picks a collector. FulfillAsync holds a
 * reader lock for the datatype while it runs the collector, stamps the items, queues them on the
 * manager, saves them through the data manager and passes the row/item pairs to the cache
 * callback. Most values are read through the request data or the manager. WatchExpiry calls back
 * once Duration has elapsed.
 */
namespace Torritix.TechHub.Instrumentation.CollectionManager;

using System.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <inheritdoc />
public sealed partial class CollectionManager
{
    // ReSharper disable once InconsistentNaming
    public sealed partial class CollectionRequest : ICollectionRequest
    {
        /// <summary>
        /// The owning manager supplies the data manager, cache callback, log, lock and processing
        /// queue that the properties below read.
        /// </summary>
        [JsonIgnore]
        private readonly CollectionManager CollectionManager;

        [JsonIgnore]
        public readonly ICollector Collector;

        [JsonIgnore]
        private readonly CollectionRequestData _requestData;

        [JsonIgnore]
        private IDataManager DataManager => this.CollectionManager._instrumentationDm;

        /// <summary>
        /// FulfillAsync invokes this with a null-conditional call, so a null callback just skips
        /// the cache update.
        /// </summary>
        [JsonIgnore]
        private Action<DatatypeId, List<(long, ICollectionDatatypeItem)>> UpdateDatatypeCache => this.CollectionManager._updateDatatypeCache;

        [JsonIgnore]
        private readonly TimeSpan MaximumSecureFilesystemItemRetention = TimeSpan.FromDays(30);

        [JsonIgnore]
        private IDtpLog Log => this.CollectionManager._log;

        [JsonIgnore]
        public readonly ICollectionDatatypeMetadata DatatypeMetadata;

        private readonly CancellationTokenSource _cts = new();

        private readonly TimeSpan MinimumCollectionInterval = TimeSpan.FromSeconds(1f);
        private readonly TimeSpan MimimumCollectionDuration = TimeSpan.FromSeconds(1f);

        [JsonIgnore]
        private ISecureFileStorePlugin SecureFileStorePlugin => this.CollectionManager._secureFileStore;

        public ClientAppId ClientAppId => this._requestData.ClientAppId;

        // Don't try to use lazy with this. It is critical that the CR does _not_ retain a strong ref to the client app
        // in the process of getting it.
        public Func<DatatypeId, ItemId, IEnumerable<ClientAppId>> GetRequestingAppIds { get; set; }

        // ReSharper disable once SuggestBaseTypeForParameter
        public CollectionRequest(CollectionManager collectionManager, CollectionRequestData collectionRequest)
        {
            this.CollectionManager = collectionManager;
            // The metadata lookup comes first because reason validation, temporal validation and
            // collector selection all depend on it.
            var metadata = GetMetadata(collectionManager, collectionRequest.DatatypeId);
            ValidateReason(metadata, collectionRequest.Reason);
            if (collectionRequest.Reason == CollectionReason.Scheduled)
            {
                // at this time, only scheduled collection may request retained saves, so we'll only validate then
                ValidateTemporalParams(metadata, collectionRequest.Interval, collectionRequest.Duration, collectionManager._retentionDuration);
            }

            this.Collector = GetCollector(collectionManager, metadata);
            this._requestData = collectionRequest;
            this.DatatypeMetadata = metadata;
        }

        private static ICollectionDatatypeMetadata GetMetadata(CollectionManager collectionManager, DatatypeId datatypeId)
        {
            // A null manager, a null metadata list or no matching ID all give null and end in the
            // same ArgumentException. When IDs repeat, the first match wins.
            var metadata = collectionManager?.AvailableDatatypeMetadata?.FirstOrDefault(m => m?.DatatypeId == datatypeId);
            if (metadata is null)
            {
                throw new ArgumentException($"No datatype with ID {datatypeId} is defined.", nameof(datatypeId));
            }

            return metadata;
        }

        public async Task<List<(long RowId, ICollectionDatatypeItem Item)>> FulfillAsync(CancellationToken ct)
        {
            var performance = new Performance();
            try
            {
                // The reader lock, keyed by datatype ID, covers the whole round: collect, queue,
                // save and cache update. It is released on return or on throw.
                using (await this.CollectionManager._datatypeStatesAccess.AcquireReaderAsync(this.DatatypeId, ct))
                {
                    // Only the collector call is timed, and the finally block logs that time
                    // whatever the outcome.
                    var items = performance.MeasureExecution(() => this.Collector.CollectData(this.DatatypeId, this.ItemId, ct));
                    // With no items, nothing is queued or saved, and the scheduled loop waits the
                    // full interval.
                    if (!items.Any())
                    {
                        return [];
                    }

                    // Every item from this round gets the same new CollectionId, plugin ID and
                    // plugin version.
                    AssignData(items, this.DatatypeMetadata.PluginId, this.DatatypeMetadata.PluginVersion, CollectionId.New());
                    AssignInterval(items, this.Interval);
                    // Passing CancellationToken.None means that, once items have been collected,
                    // queueing them does not stop when ct is cancelled.
                    await this.CollectionManager.CollectionsBeingProcessed.Enqueue((this._requestData.RequestId, items), CancellationToken.None);

                    Log.Trace(this._requestData.DatatypeId, $"{nameof(this.FulfillAsync)}: Received {Enum.GetName(typeof(CollectionReason), this._requestData.Reason)} result: {JsonConvert.SerializeObject(items, Formatting.Indented)}");

                    // Each item is saved with only this request's client app ID attached.
                    ClientAppId[] defaultAppIds = [this.ClientAppId];
                    var result = this.DataManager.SaveCollectionDatatypeAsync(
                                                     this._requestData.DatatypeId,
                                                     items.Select(item => new ItemAndAppIds<ICollectionDatatypeItem>(item, defaultAppIds)),
                                                     this._requestData.Reason,
                                                     ct)
                                                 .ConfigureAwait(false);

                    // Zip pairs row IDs and items by position and stops at the shorter sequence.
                    // For example, three items with three row IDs give three pairs.
                    var rowListsAndItemLists = (await result).Zip(items, (rowId, Item) => (rowId, Item)).ToList();
                    this.UpdateDatatypeCache?.Invoke(this._requestData.DatatypeId, rowListsAndItemLists);

                    Log.Trace(this._requestData.DatatypeId, $"{nameof(this.FulfillAsync)}: Saved {Enum.GetName(typeof(CollectionReason), this._requestData.Reason)} {this.DatatypeMetadata.Name} results to the DataManager.");

                    return rowListsAndItemLists;
                }
            }
            catch (OperationCanceledException oce) when (oce.CancellationToken == ct)
            {
                Log.Warning(this._requestData.DatatypeId, $"request {this._requestData.RequestId} has been canceled");
                throw;
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                // The message names the trigger, adds the request ID when one is present, is
                // logged as an error and is then rethrown to the caller.
                string message = $"Failed to collect ({Enum.GetName(typeof(CollectionReason), this._requestData.Reason)} trigger)";
                if (this._requestData.RequestId != null)
                {
                    message += $" request {this._requestData.RequestId}";
                }

                Log.Error(this._requestData.DatatypeId, message)
                   .Debug(this._requestData.DatatypeId, e, message);
                throw;
            }
            finally
            {
                Log.Trace(this._requestData.DatatypeId, $"{nameof(Performance)}: Execution of collection: {performance.ExecutionTimeSpan.TotalMilliseconds} ms");
            }
        }

        public DateTimeOffset Received => this._requestData.Received;
        public DateTimeOffset Expires => this._requestData.Expires;
        public TimeSpan Interval => this._requestData.Interval;
        public TimeSpan Duration => this._requestData.Duration;
        public CollectionReason Reason => this._requestData.Reason;
        public DatatypeId DatatypeId => this._requestData.DatatypeId;
        /// <summary>
        /// Specifies a specific ItemId that should be used to collect this datatype.
        /// </summary>
        public ItemId ItemId => this._requestData.ItemId;
        public CollectionRequestId RequestId => this._requestData.RequestId;

        private Task _expirationTask;

        /// <summary>
        /// onExpiry receives this request once Duration has elapsed. Each call starts its own
        /// delay, and that delay is not tied to any cancellation token.
        /// </summary>
        public void WatchExpiry(Func<CollectionRequest, Task> onExpiry)
        {
            ArgumentNullException.ThrowIfNull(onExpiry);
            var expirationTimeout = this.Duration;

            // there is no need to create a timer with no real duration, intentionally not doing anything
            if (expirationTimeout <= TimeSpan.Zero || expirationTimeout == Timeout.InfiniteTimeSpan || expirationTimeout == TimeSpan.MaxValue)
            {
                return;
            }

            this._expirationTask = Task.Delay(this.Duration).ContinueWith(_ => onExpiry(this));
        }
    }
}
