/*
 * Helpers for the nested Scheduler that manage its shared state: a map of active collection
 * requests, a map of running collection operations, and the request and evaluation-schedule
 * collections. A candidate request is first written into the active-request map by
 * PromoteIfNeedsPromotion, and UpdateDatatypeCollectionOperation then starts or replaces the
 * CollectionOperation stored under the same RequestKey. Both maps are guarded by per-datatype
 * async locks taken from the matching access controller. Removal helpers drop entries by client,
 * datatype and item, and Dispose cancels the shared token before tearing down operations and lock
 * controllers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.CollectionManager
{
	public sealed partial class CollectionManager : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
	IAgentPlugin, ICollectionManager, IInitializationNotificationSupport,
    IDatatypeRestrictions, IMetadataAggregator<ICollectionDatatypeMetadata>, IDatatypeStateManagement, IAdHocCollectionManager
	{
		private sealed partial class Scheduler : DebugExProperty, IScheduler
		{
            /// <summary>
            /// Static and readonly, so one instance is shared by every Scheduler.
            /// </summary>
            internal static readonly DatatypeId AnyDatatype = new("{ffffffff-eeee-dddd-cccc-bbbbbbbbbbbb}");

			/// <summary>
			/// When a new datatype comes in with the same priority level as or equal to an older datatype that's in RUNNING status
			/// then we need to queue it so that it can be promoted when the RUNNING datatype is done.
			/// </summary>
			/// <param name="activeRequestCandidate"></param>
			/// <returns></returns>
			private async Task<bool> PromoteIfNeedsPromotion(CollectionRequest activeRequestCandidate)
			{
				// 1.  Determine if we need to promote this request.  We don't want to promote if there is a request that's currently RUNNING or SUCCESS
				bool promoted = false;
				// A datatype already RUNNING or SUCCESS keeps its current active request, so the
				// candidate is not promoted.
				DatatypeState datatypeState = _datatypeStates[activeRequestCandidate.DatatypeId];
				if (datatypeState == DatatypeState.RUNNING || datatypeState == DatatypeState.SUCCESS)
				{
					return false;
				}

				// 2.  Find the key in the _activeCollectionRequests

				var key = new RequestKey(activeRequestCandidate);
				// The lock is keyed by datatype, so promotions for different datatypes don't block
				// each other; it is released in the finally block even when the body throws.
				var activeRequestsLock = await _activeCollectionRequestsAccess.AcquireAsync(activeRequestCandidate.DatatypeId, _tokenSource.Token);
				try
				{
					// The candidate is written only when no request exists for its datatype and
					// item, or the existing one differs in RequestId, Interval or Duration. For
					// example, the same RequestId with Interval changed from 60 to 30 replaces the
					// entry, while an identical request returns false and leaves the map
					// untouched.
					bool add = (!_activeCollectionRequests.TryGetValue(key, out CollectionRequest? currentActiveRequest) || currentActiveRequest.RequestId != activeRequestCandidate.RequestId ||
						currentActiveRequest.Interval != activeRequestCandidate.Interval || currentActiveRequest.Duration != activeRequestCandidate.Duration);
					if (add)
					{
						// Both factories return the candidate, so the key ends up mapped to it
						// whether or not an entry existed.
						_activeCollectionRequests.AddOrUpdate(key, _ => activeRequestCandidate, (_, entry) => activeRequestCandidate);
						_log.Verbose($"{nameof(EvaluateSchedule)}: For datatype {activeRequestCandidate.DatatypeMetadata.Name}, set request {activeRequestCandidate.RequestId} " +
							$"as the active request.");
						promoted = true;
					}

					if (add && !promoted)
					{
						throw new DtpException($"Failed to promote request {activeRequestCandidate.RequestId} to ACTIVE.");
					}

					// True tells the caller that the active request changed and its collection
					// operation may need restarting.
					return add;
				}
				finally
				{
					activeRequestsLock?.Dispose();
				}
			}

			private async Task UpdateDatatypeCollectionOperation(CollectionRequest activeRequest)
			{
				try
				{
					var key = new RequestKey(activeRequest);
					// Holds the per-datatype lock on the operations map for the whole
					// add-or-replace, so two updates for one datatype can't interleave their
					// dispose and start steps.
					using (await _activeCollectionOperationsAccess.AcquireAsync(activeRequest.DatatypeId, _tokenSource.Token))
					{
						_activeCollectionOperations.AddOrUpdate(
							key: key,
							addValueFactory: (_) =>
							{
								// No such datatype, new collection operation
								CollectionOperation newOperation = new (activeRequest, _log, _tokenSource.Token);
								_log.Info($"{nameof(EvaluateSchedule)}: Starting collection operations for {activeRequest.DatatypeMetadata.Name} using request {activeRequest.RequestId}");
								// A new operation is started before it is stored, so a stored
								// operation has always had Start called.
								newOperation.Start();
								return newOperation;
							},
							updateValueFactory: (_, operation) =>
							{
								// Existing datatype, new collection request, dispose and replace
								_log.Info($"{nameof(EvaluateSchedule)}: Updating collection operations for {activeRequest.DatatypeMetadata.Name} to align with request {activeRequest.RequestId}...");
								// The old operation is disposed before its replacement starts, so
								// the two never collect for the same key at once.
								operation?.Dispose();
								operation = new CollectionOperation(
									activeRequest,
									_log,
									_tokenSource.Token);
								operation.Start();
								return operation;
							});
					}
				}
				catch (DatatypeNotApplicableException ex)
				{
					// If the datatype is not applicable, then the user should not have attempted to schedule the collection.
					// Remove all requests for this datatype ID.
					await RemoveRequestsAsync(activeRequest.ClientAppId, activeRequest.DatatypeId, ItemId.All, _tokenSource.Token);
					// A non-applicable datatype is handled here and not rethrown: every item
					// request for this client and datatype is removed first, then the cause is
					// logged at debug level.
					_log.Debug(ex, $"Datatype {activeRequest.DatatypeMetadata.Name} no longer applicable for collection");
					return;
				}
				catch (Exception ex)
				{
					// Any other failure is logged and rethrown to the caller.
					_log.Error("Failed to update the collection operations for " + activeRequest.DatatypeMetadata.Name).Debug(ex);
					throw;
				}
			}

            #region Validation

            /// <summary>
            /// Each failed check throws ArgumentException naming the bad parameter; checks run in
            /// order, so only the first problem is reported.
            /// </summary>
            private void ValidateSchedulerParams(IDtpLog log,
                Action<DatatypeId, List<(Int64, ICollectionDatatypeItem)>> updateDatatypeCache,
                CancellationToken cancellationToken)
            {
                if (log is null)
                {
                    string error = $"The {nameof(log)} object can't be null.";
                    throw new ArgumentException(error, nameof(log));
                }
                if (updateDatatypeCache is null)
                {
                    string error = $"The method to update the cache should not be null.";
                    throw new ArgumentException(error, nameof(updateDatatypeCache));
                }
                // CancellationToken.None equals default, so a token that can never be canceled is
                // rejected here.
                if (cancellationToken == default)
                {
                    string error = $"Must not use a default cancellation token.";
                    _log.Error("ValidateSchedulerParams: " + error);
                    throw new ArgumentException(error, nameof(cancellationToken));
                }
            }

            #endregion

            #region Constructors / Destructors

            /// <summary>
            /// The finalizer passes false, so only the _disposed flag is set; managed members are
            /// left to their own finalization.
            /// </summary>
            ~Scheduler()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
				// Managed cleanup is complete, so the finalizer would have nothing left to do.
				GC.SuppressFinalize(this);
			}

			private void Dispose(bool disposing)
			{
				// Makes repeated Dispose calls no-ops.
				if (_disposed)
				{
					return;
				}

				if (disposing)
				{
					// Cancel the thread
					_tokenSource?.Cancel();
					// Cancellation comes first so work observing the token stops before the
					// resources below are freed.
					_tokenSource = null;
					_scheduleEvaluator?.Dispose();
					_scheduleEvaluator = default;
					// Free the cancellation event before this hunk of junk object disappears
					_cancellationEvent?.Dispose();
					_cancellationEvent = null;
					// Free the queues - after this point they will throw an exception
					_collectionRequests = null;
					_evaluationSchedule = null;
					_activeCollectionRequests = null;

					// Each running operation is canceled and then disposed before the map is
					// dropped.
					foreach (var item in _activeCollectionOperations.Values)
					{
						item.Cancel("");
                        item.Dispose();
					}
					_activeCollectionOperations = null;
					// Nuke the concurrency controllers
					_collectionRequestsAccess.Dispose();
					_collectionRequestsAccess = null;
					_evaluationScheduleAccess.Dispose();
					_evaluationScheduleAccess = null;
					_activeCollectionRequestsAccess.Dispose();
					_activeCollectionRequestsAccess = null;
					_activeCollectionOperationsAccess.Dispose();
					_activeCollectionOperationsAccess = null;
				}

				_disposed = true;
			}

			#endregion
			private Dictionary<DatatypeId, Int32> CountCollectionRequestsByDatatype
			{
				get
				{
					// Once Dispose has nulled _collectionRequests, lock on the null reference
					// throws ArgumentNullException.
					lock (_collectionRequests)
					{
						// There may be more than one entry per datatype if there's client applications
						Dictionary<DatatypeId, Int32> result = new ();
						foreach (var kvp in _collectionRequests)
						{
							if (!result.ContainsKey(kvp.Key.DatatypeId))
							{
								result[kvp.Key.DatatypeId] = 0;
							}

							// Counts are summed across every key sharing a datatype: keys for
							// datatype D holding 2 and 3 entries yield D = 5.
							result[kvp.Key.DatatypeId] += kvp.Value.Count;
						}
						return result;
					}
				}
			}

			private Dictionary<DatatypeId, Int32> CountEvaluationTimesByDatatype
			{
				get
				{
					lock (_evaluationSchedule)
					{
						// There may be more than one entry per datatype if there's client applications
						Dictionary<DatatypeId, Int32> result = new ();
						foreach (var kvp in _evaluationSchedule)
						{
							if (!result.ContainsKey(kvp.Key.DatatypeId))
							{
								result[kvp.Key.DatatypeId] = 0;
							}

							// Same summing as the request count, applied to the evaluation
							// schedule; e.g. entries of 1 and 4 for one datatype give 5.
							result[kvp.Key.DatatypeId] += kvp.Value.Count;
						}
						return result;
					}
				}
			}

			private Int32 CountActiveRequests
			{
				get
				{
					lock (_activeCollectionRequests)
					{
						// Returns the number of keys, one per datatype and item pair.
						return _activeCollectionRequests.Count;
					}
				}
			}

			private Int32 CountActiveOperations
			{
				get
				{
					lock (_activeCollectionOperations)
					{
						return _activeCollectionOperations.Count;
					}
				}
			}

            /// <summary>
            /// Matches an item ide for all clients
            /// </summary>
            /// <exception cref="KeyNotFoundException"></exception>
            private bool IsActiveRequest(DatatypeId datatypeId, ItemId itemId, CollectionRequestId requestId)
            {
                // The key holds only datatype and item, so a match is found whichever client made
                // the request; a missing key throws rather than returning false.
                if (!_activeCollectionRequests.TryGetValue(new RequestKey(datatypeId, itemId), out var request))
                {
                    throw new KeyNotFoundException($"There is no active operation for datatypeId {datatypeId} and itemId {itemId}");
                }
                return request.RequestId == requestId;
            }

            private bool IsActiveOperation(DatatypeId datatypeId, ItemId itemId, CollectionRequestId requestId)
            {
                if (!_activeCollectionOperations.TryGetValue(new RequestKey(datatypeId, itemId), out var operation))
                {
                    // The message lists every current key as "datatype,item" joined by "|" to show
                    // what was present when the lookup failed.
                    throw new KeyNotFoundException($"There is no active operation for datatypeId {datatypeId} and itemId {itemId}: {string.Join("|", _activeCollectionOperations.Keys.Select(k => $"{k.DatatypeId},{k.ItemId}"))}.");
                }
                return operation.Request.RequestId == requestId;
            }
            private bool OperationIsFaulted(DatatypeId datatypeId, ItemId itemId)
            {
                if (!_activeCollectionOperations.TryGetValue(new RequestKey(datatypeId, itemId), out var operation))
                {
                    throw new KeyNotFoundException($"There is no active operation for datatypeId {datatypeId} and itemId {itemId}");
                }
                // Like the other Operation* checks, a missing key throws KeyNotFoundException
                // instead of returning false.
                return operation.IsFaulted;
            }

            private bool OperationIsCanceled(DatatypeId datatypeId, ItemId itemId)
            {
                if (!_activeCollectionOperations.TryGetValue(new RequestKey(datatypeId, itemId), out var operation))
                {
                    throw new KeyNotFoundException($"There is no active operation for datatypeId {datatypeId} and itemId {itemId}");
                }
                return operation.IsCanceled;
            }

            private bool OperationIsCompleted(DatatypeId datatypeId, ItemId itemId)
            {
                if (!_activeCollectionOperations.TryGetValue(new RequestKey(datatypeId, itemId), out var operation))
                {
                    throw new KeyNotFoundException($"There is no active operation for datatypeId {datatypeId} and itemId {itemId}");
                }
                return operation.IsCompleted;
            }

            /// <summary>
            /// Builds a readable phrase: client A, datatype D and item "x" give made by application
            /// A for &lt;D's name&gt; whose Item is "x", while nulls with a non-specific item give
            /// just "all Datatypes".
            /// </summary>
            internal static string Describe(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId)
            {
                StringBuilder result = new StringBuilder();
                if (clientAppId is not null)
                {
                    result.Append($"made by application {clientAppId} for ");
                }
                result.Append(datatypeId is not null ? DatatypeNameResolver.GetName(datatypeId) : "all Datatypes");
                if (itemId.IsSpecific)
                {
                    result.Append($" whose Item is \"{itemId}\"");
                }
                return result.ToString();
            }


            private void HandleRemoveActiveCollectionRequests(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId)
            {
                _log.Debug(datatypeId, $"Removing client {clientAppId} datatype {datatypeId} item {itemId} request");
                // All stops at the first key ForceRemove fails on, so the remaining matches are
                // left in place and the exception is thrown.
                if (!_activeCollectionRequests.Where(kvp => (kvp.Key.DatatypeId == datatypeId) && (itemId.IsAll || (kvp.Key.ItemId == itemId)) && (kvp.Value.ClientAppId == clientAppId)).Select(kvp => kvp.Key).All(ForceRemove))
                {
                    throw new DtpException("Failed to remove some requests from the scheduler");
                }
            }

            private void HandleRemoveActiveCollectionRequests(DatatypeId datatypeId, ItemId itemId)
            {
                // Removes matching requests from every client, not just one.
                if (!_activeCollectionRequests.Where(kvp => (kvp.Key.DatatypeId == datatypeId) && (itemId.IsAll || (kvp.Key.ItemId == itemId))).Select(kvp => kvp.Key).All(ForceRemove))
                {
                    throw new DtpException("Failed to remove some requests from the scheduler");
                }
            }

            private void HandleRemoveActiveCollectionRequests(ClientAppId clientAppId, ItemId itemId)
            {
                _log.Debug($"Removing client {clientAppId} all datatypes requests");
                // Matches on the request's client across all datatypes; an IsAll item removes
                // every request of that client.
                if (!_activeCollectionRequests.Where(kvp => (kvp.Value.ClientAppId == clientAppId) && (itemId.IsAll || (kvp.Key.ItemId == itemId))).Select(kvp => kvp.Key).All(ForceRemove))
                {
                    throw new DtpException("Failed to remove some requests from the scheduler");
                }
            }

            /// <summary>
            /// Returns false only when the key is already gone; once removed, a failing Stop is
            /// logged as a warning and still counts as success.
            /// </summary>
            private bool ForceRemove(RequestKey key)
            {
                if (!_activeCollectionRequests.TryRemove(key, out CollectionRequest? removedRequest))
                {
                    return false;
                }
                try
                {
                    removedRequest.Stop();
                }
                catch (Exception x)
                {
                    _log.Warning($"Failed while disposing an active collection request with id {removedRequest.RequestId}: {x}");
                }
                return true;
           }

            private void HandleRemoveCollectionOperations(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId)
            {
                Func<KeyValuePair<RequestKey, CollectionOperation>, bool> predicate;
                if (itemId.IsAll)
                {
                    predicate = kvp => (kvp.Key.DatatypeId == datatypeId) && (kvp.Value.Request.ClientAppId == clientAppId);
                }
                else
                {
                    predicate = kvp => (kvp.Key.DatatypeId == datatypeId) && (kvp.Value.Request.ClientAppId == clientAppId) && (kvp.Value.Request.ItemId == itemId);
                }
                // The query is lazy, so it is evaluated once by Any and again by the foreach loop.
                var matches = _activeCollectionOperations.Where(predicate).Select(kvp => (kvp.Key, kvp.Value));
                if (!(matches?.Any() ?? false))
                {
                    _log.Info(datatypeId, $"There was no active operation for datatype {datatypeId}, itemId {itemId} by client {clientAppId}");
                    return;
                }
                foreach (var match in matches)
                {
                    var requestKey  = match.Item1;
                    var operation = match.Item2;

                    // If the removal fails, the operation is skipped and not disposed. Unlike
                    // Dispose, operations removed here are disposed without a prior Cancel call.
                    if (!_activeCollectionOperations.TryRemove(requestKey, out var _))
                    {
                        _log.Error($"Failed to remove an active operation");
                        continue;
                    }
                    operation?.Dispose();
                }
            }
		}
	}
}
