using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

public sealed partial class CollectionManager : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
    ICollectionManager, IAdHocCollectionManager
{
    /// <summary>
    /// Scheduler API: keeps track of the collection requests of the client apps and of the active collection operations.
    /// </summary>
    private sealed partial class Scheduler : DebugExProperty, IScheduler, IDisposable
    {
        /// <summary>
        /// Remove *all* operations for a client.
        /// </summary>
        private void HandleRemoveCollectionOperations(ClientAppId clientAppId)
        {
            // query for tuple of Requests
            IEnumerable<(RequestKey Key, CollectionOperation Operation)>? rmv = _activeCollectionOperations
                                                                               .Where(kvp => kvp.Value.Request.ClientAppId
                                                                                          == clientAppId)
                                                                               .Select(kvp => (kvp.Key, kvp.Value));

            // if not empty, iterate and remove it from the dictionary
            if (rmv != null && rmv.Any())
            {
                // The query is lazy: it is re-evaluated here against the live concurrent
                // dictionary, so entries added or removed since Any() are seen as they stand now.
                foreach ((RequestKey Key, CollectionOperation Operation) item in rmv)
                {
                    // A failed TryRemove means another thread already took the entry; that thread
                    // owns disposing it, so it is not disposed here.
                    if (!_activeCollectionOperations.TryRemove(item.Key, out _))
                    {
                        // The operation stays undisposed on this path; only a successful removal
                        // hands ownership to this method.
                        _log.Error("Failed to remove an active operation",
                                   589);
                    }
                    else
                    {
                        // not part of removal but important for cleanup
                        item.Operation?.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Remove an operation for a datatype/Item Id combo.
        /// </summary>
        /// <param name="datatype">Datatype Id</param>
        /// <param name="item">Item Id</param>
        private void HandleRemoveCollectionOperations(DatatypeId datatype, ItemId item)
        {
            // RequestKey is built from datatype and item only, so this targets the one operation
            // shared by every client of that pair.
            RequestKey key = new RequestKey(datatype, item);

            // TryGetValue captures the instance to dispose, since TryRemove below discards its out
            // value.
            if (_activeCollectionOperations.TryGetValue(key, out CollectionOperation? rmvOperation) && rmvOperation != null)
            {
                // if found in active operations, remove it
                if (!_activeCollectionOperations.TryRemove(key, out _))
                {
                    // The lookup above and this removal are not atomic; another thread may remove
                    // the key in between, which lands here.
                    _log.Error("Failed to remove an active operation",
                               600);
                }
                else
                {
                    // not part of removal but important for cleanup
                    rmvOperation?.Dispose();
                }
            }
        }

        /// <summary>
        /// Remove the collection requests of the datatype/item that the clientAppId has requested, for all their clients.
        /// </summary>
        private void HandleRemoveCollectionRequests(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId)
        {
            // Whole keys are removed, so every other client of a matching datatype/item loses its
            // request too, not only clientAppId.
            if (!_collectionRequests.Where(kvp => kvp.Key.DatatypeId == datatypeId
                                               && (itemId.IsAll || kvp.Key.ItemId == itemId)
                                               && kvp.Value.ContainsKey(clientAppId))
                                    .Select(kvp => kvp.Key)
                                    .All(RemoveAndStopCollectionRequests))
            {
                // All() stops at the first key that cannot be removed, so keys after it are left
                // in place when this throws.
                throw new DtpException("Failed to remove some requests from the scheduler");
            }
        }

        /// <summary>
        /// Remove the collection requests associated with the clientAppId for the item (or all items)
        /// </summary>
        private void HandleRemoveCollectionRequests(ClientAppId clientAppId, ItemId itemId)
        {
            // Only this client's entry is taken out of each matching dictionary; other clients'
            // requests for the same key stay.
            _log.Debug($"Removing client {clientAppId} all datatypes requests");

            // A key whose inner dictionary becomes empty is not removed from _collectionRequests
            // here.
            if (!_collectionRequests.Where(kvp => (itemId.IsAll || kvp.Key.ItemId == itemId)
                                               && kvp.Value.ContainsKey(clientAppId))
                                    .Select(kvp => kvp.Value)
                                    .All(d =>
            {
                // The inner Dictionary is not thread-safe, and its adds hold their datatype's lock
                // rather than the one held here, so it is changed under its own lock; a concurrent
                // removal of the same client makes this return false and ends All().
                CollectionRequest? request;
                lock (d)
                {
                    if (!d.Remove(clientAppId, out request))
                    {
                        return false;
                    }
                }

                try
                {
                    // Stop failures are only logged: the request is already out of the scheduler,
                    // so the removal still counts as done.
                    request.Stop();
                }
                catch (Exception e)
                {
                    _log.Warning($"Failed while disposing a collection request with id {request.RequestId}: {e}");
                }

                return true;
            }))
            {
                throw new DtpException("Failed to remove some requests from the scheduler");
            }
        }

        /// <summary>
        /// Removes every client's requests for the datatype, for one item or, with ItemId.All, for
        /// all its items.
        /// </summary>
        private void HandleRemoveCollectionRequests(DatatypeId datatypeId, ItemId itemId)
        {
            if (!_collectionRequests.Where(kvp => kvp.Key.DatatypeId == datatypeId
                                               && (itemId.IsAll || kvp.Key.ItemId == itemId))
                                    .Select(kvp => kvp.Key)
                                    .All(RemoveAndStopCollectionRequests))
            {
                throw new DtpException("Failed to remove some requests from the scheduler");
            }
        }

        /// <summary>
        /// Remove all the collection requests of the key and stop them.
        /// </summary>
        /// <returns>False if the key could not be removed</returns>
        private bool RemoveAndStopCollectionRequests(RequestKey key)
        {
            // False only when another thread removed the key after it was enumerated; the caller
            // turns that into an exception.
            if (!_collectionRequests.TryRemove(key, out Dictionary<ClientAppId, CollectionRequest>? d))
            {
                return false;
            }

            // Each Stop is isolated so one failing request cannot leave the rest of the key's
            // requests running.
            d.Values.ForEach(x =>
                             {
                                 try
                                 {
                                     x.Stop();
                                 }
                                 catch (Exception e)
                                 {
                                     _log.Warning($"Failed while disposing a collection request with id {x.RequestId}: {e}");
                                 }
                             });

            return true;
        }

        /// <summary>
        /// SINGLE source-of-truth to create/update CollectionRequest.
        /// </summary>
        /// <param name="request">Request to add</param>
        /// <returns>The requests of all client apps for the datatype/item of the request</returns>
        private Dictionary<ClientAppId, CollectionRequest> UpdateCollectionRequests(CollectionRequest request)
        {
            // Requests are grouped by datatype and item; one inner dictionary holds at most one
            // request per client.
            RequestKey key = new(request.DatatypeMetadata.DatatypeId, request.ItemId);

            // This body is executed on a per-request basis.
            // So, this is just ADD or UPDATE. We are supposed to only get one per call here
            return _collectionRequests.AddOrUpdate(key,
                                                   _ =>
                                                   {
                                                       // The add factory may run more than once under
                                                       // contention; only one result is stored, so it must
                                                       // stay free of side effects other than logging.
                                                       Dictionary<ClientAppId, CollectionRequest> requests =
                                                           new Dictionary<ClientAppId, CollectionRequest> { { request.ClientAppId, request } };
                                                       _log.Verbose($"{nameof(UpdateCollectionRequests)}: Creating entry for client app {request.ClientAppId} request {request.RequestId} for datatype {request.DatatypeMetadata.Name}.");

                                                       return requests;
                                                   },
                                                   (_, clientRequests) =>
                                                   {
                                                       // A client may hold only one request per
                                                       // datatype/item; a second one throws instead of
                                                       // replacing the first.
                                                       lock (clientRequests)
                                                       {
                                                           if (clientRequests.ContainsKey(request.ClientAppId))
                                                           {
                                                               throw new DuplicateRequestException($"Request exists for {request.DatatypeId} and {request.ItemId}");
                                                           }

                                                           // This mutates the stored inner dictionary in place,
                                                           // so the returned dictionary is the live one shared
                                                           // with other callers.
                                                           clientRequests[request.ClientAppId] =
                                                               request; // Update scheduler's copy of policy for this client
                                                       }

                                                       _log.Verbose($"{nameof(UpdateCollectionRequests)}: Updating entry for client app {request.ClientAppId} request {request.RequestId} for datatype {request.DatatypeMetadata.Name}.");

                                                       return clientRequests;
                                                   });
        }

        /// <summary>
        /// Get the client apps that requested all the items of the datatype.
        /// </summary>
        public IEnumerable<ClientAppId> GetRequestorsForDatatype(DatatypeId datatypeId)
        {
            // Only requests stored under ItemId.All count here; a request for a specific item is
            // not returned.
            return _collectionRequests.TryGetValue(new RequestKey(datatypeId,
                                                                  ItemId.All),
                                                   out Dictionary<ClientAppId, CollectionRequest>? requests)
                ? SnapshotKeys(requests)
                : Enumerable.Empty<ClientAppId>();
        }

        /// <summary>
        /// Get collection requestors by the combined Datatype and ItemId RequestKey, together with the requestors of all items of the datatype.
        /// </summary>
        public IEnumerable<ClientAppId> GetRequestorsForDatatypeAndItem(DatatypeId datatypeId, ItemId itemId)
        {
            // A client that requested both the item and ItemId.All appears twice; the result is
            // not de-duplicated.
            return _collectionRequests.TryGetValue(new RequestKey(datatypeId, itemId),
                                                   out Dictionary<ClientAppId, CollectionRequest>? requests)
                       ? SnapshotKeys(requests).Concat(GetRequestorsForDatatype(datatypeId))
                       : GetRequestorsForDatatype(datatypeId);
        }

        /// <summary>
        /// Copies the client app ids of an inner requests dictionary under its lock.
        /// </summary>
        private static List<ClientAppId> SnapshotKeys(Dictionary<ClientAppId, CollectionRequest> requests)
        {
            lock (requests)
            {
                return requests.Keys.ToList();
            }
        }
    } // Scheduler
} // CollectionManager
