/*
 * Keeps the collection schedule for each datatype, item and client. Submitted requests are stored
 * per RequestKey and per client, and the evaluation times, active requests, active operations and
 * datatype states are each kept in their own dictionary. Each dictionary has a KeyedSemaphore
 * keyed by datatype. Start stores what WatchCollectionRequests returns, and Stop cancels the
 * linked token, then waits up to two seconds for the cancellation event. Submitting updates the
 * stored requests before the evaluation schedule. Removal runs four independent steps and then
 * recomputes the schedule for whatever requests remain under the key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;




namespace Torritix.TechHub.Instrumentation.CollectionManager
{
    public sealed partial class CollectionManager
    {
        #region Scheduler

        /// <summary>
        /// Handles tasks related to the collection schedule for each datatype supported by the installed collectors.
        /// </summary>
        private sealed partial class Scheduler : DebugExProperty, IScheduler, IDisposable
        {
            /// <summary>
            /// The caller's token is linked, not stored, so cancelling either the caller's token or
            /// the scheduler's own source ends the work that uses _tokenSource.Token.
            /// </summary>
            public Scheduler(
                IDtpLog log,
                Action<DatatypeId, List<(long TimestampMilliseconds, ICollectionDatatypeItem Item)>>
                    updateDatatypeCache,
                CancellationToken parentToken
            ) : base(log)
            {
                // Validation runs before any field is assigned, so a rejected argument leaves no
                // partly built scheduler state.
                ValidateSchedulerParams(log, updateDatatypeCache, parentToken);
                _log = log;
                _updateDatatypeCache = updateDatatypeCache;

                // Link the provided token to an internal one which will serve as
                // a signal to when the scheduler should shut down gracefully.
                _tokenSource = CancellationTokenSource.CreateLinkedTokenSource(parentToken);
                // The event starts unsignaled, and Stop reports success only if it becomes
                // signaled within 2000 ms. Because it auto-resets, that wait consumes the signal.
                _cancellationEvent = new AutoResetEvent(initialState: false);
            }

            /// <summary>
            /// IsStarted becomes true as soon as the result of WatchCollectionRequests is stored
            /// here.
            /// </summary>
            public void Start()
            {
                _scheduleEvaluator = WatchCollectionRequests();
                _log.Info("Scheduler has started successfully.");
            }

            /// <summary>
            /// Stop clears the field before waiting, so this returns false even while the evaluator
            /// may still be winding down.
            /// </summary>
            public bool IsStarted() => _scheduleEvaluator != null;

            /// <summary>
            /// On timeout, Stop only logs an error and returns normally. Callers cannot tell
            /// success from timeout except by the log.
            /// </summary>
            public void Stop()
            {
                // Cancelling this source also cancels every linked token made in SubmitAsync, so
                // in-flight submissions are interrupted by shutdown.
                _tokenSource?.Cancel();
                _scheduleEvaluator = null;
                if (!_cancellationEvent.WaitOne(2000))
                {
                    _log.Error("The scheduler failed to stop in time.");
                }
                else
                {
                    _log.Info("Scheduler has stopped successfully.");
                }
            }

            /// <summary>
            /// Adds a new collection request to the schedule.
            /// </summary>
            /// <param name="request">Reference to the data corresponding to the collection request.</param>
            /// <param name="cancellationToken">Cancellation token.</param>
            public async Task SubmitAsync(CollectionRequest request, CancellationToken cancellationToken)
            {
                // The linked source below cancels when either scheduler shutdown or the caller's
                // token fires, and it is disposed when the method returns.
                _log.Verbose(
                    $"{nameof(SubmitAsync)}: Received notification of collection request {request.RequestId}...");
                using CancellationTokenSource tokenSource =
                    CancellationTokenSource.CreateLinkedTokenSource(_tokenSource.Token, cancellationToken);
                await UpdateCollectionRequests(
                    request: request,
                    ct: tokenSource.Token
                );

                // This runs only after the request dictionaries are updated, so the schedule is
                // computed from the newly stored request.
                await UpdateEvaluationSchedule(request, tokenSource.Token);
            }

            /// <summary>
            /// This reads the concurrent dictionary without taking _activeCollectionRequestsAccess.
            /// If no key has this datatype, it returns an empty list.
            /// </summary>
            public List<CollectionRequestId> GetActiveCollectionRequestIds(DatatypeId datatypeId) =>
                _activeCollectionRequests
                    .Where(kvp => kvp.Key.DatatypeId == datatypeId)
                    .Select(kvp => kvp.Value.RequestId)
                    .ToList();

            /// <summary>
            /// Keys are compared by RequestKey equality with a newly built key. With no match,
            /// FirstOrDefault yields the default of CollectionRequestId.
            /// </summary>
            public CollectionRequestId GetActiveCollectionRequestId(DatatypeId datatypeId, ItemId itemId) =>
                _activeCollectionRequests
                    .Where(kvp => kvp.Key == new RequestKey(datatypeId, itemId))
                    .Select(kvp => kvp.Value.RequestId)
                    .FirstOrDefault();

            /// <summary>
            /// The read of the old state and the write of the new one happen under the per-datatype
            /// lock, so concurrent setters for one datatype are serialized.
            /// </summary>
            public async Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state,
                CancellationToken cancellationToken)
            {
                try
                {
                    DatatypeState currentState = DatatypeState.Uninitialized;
                    using (await _datatypeStatesAccess.AcquireAsync(datatypeId, cancellationToken))
                    {
                        // For a datatype seen for the first time, TryGetValue assigns
                        // default(DatatypeState) to currentState, replacing the Uninitialized
                        // initializer.
                        _datatypeStates.TryGetValue(datatypeId, out currentState);
                        _datatypeStates[datatypeId] = state;
                    }

                    // The new state is read from the dictionary again after the lock is released.
                    _log.Trace(datatypeId,
                        $"{nameof(SetDatatypeStateAsync)}: State for datatype {datatypeId} transition from {currentState} to {_datatypeStates[datatypeId]}");
                }
                catch (Exception ex)
                {
                    // Every failure here is wrapped in a DtpException, including cancellation
                    // while waiting for the lock.
                    string msg =
                        $"Failed to update the state of {DatatypeNameResolver.GetName(datatypeId)} in the scheduler";
                    _log.Error(msg).Debug(ex, msg);
                    throw new DtpException(msg, ex);
                }
            }

            /// <summary>
            /// A null datatype is passed to the helper, which maps it to AnyDatatype when it
            /// recomputes the schedule.
            /// </summary>
            public async Task RemoveRequestsAsync(ClientAppId clientAppId, ItemId itemId,
                CancellationToken ct)
            {
                await RemoveRequestsHelperAsync(clientAppId, null, itemId, ct);
            }

            public async Task RemoveRequestsAsync(DatatypeId datatypeId, ItemId itemId,
                CancellationToken ct)
            {
                await RemoveRequestsHelperAsync(null, datatypeId, itemId, ct);
            }

            public async Task RemoveRequestsAsync(ClientAppId clientAppId, DatatypeId datatypeId,
                ItemId itemId, CancellationToken ct)
            {
                await RemoveRequestsHelperAsync(clientAppId, datatypeId, itemId, ct);
            }

            /// <summary>
            /// Each of the four steps runs in its own aggregator call, so a failure in one does not
            /// stop the rest. For example, if removing active requests throws, operations are still
            /// removed and the schedule is still updated, and the error is raised at the end.
            /// </summary>
            private async Task RemoveRequestsHelperAsync(ClientAppId clientAppId, DatatypeId datatypeId,
                ItemId itemId, CancellationToken ct)
            {
                string requestSpecificMessage = Describe(clientAppId, datatypeId, itemId);

                _log.Trace($"Removing request(s) {requestSpecificMessage}");
                var aggregator = new ExceptionAggregator();

                await aggregator.ExecuteAsync(
                    async () =>
                    {
                        await HandleRemoveCollectionRequests(clientAppId, datatypeId, itemId, ct);
                    }
                );

                await aggregator.ExecuteAsync(
                    async () =>
                    {
                        await HandleRemoveActiveCollectionRequests(clientAppId, datatypeId, itemId, ct);
                    }
                );

                await aggregator.ExecuteAsync(
                    async () =>
                    {
                        await HandleRemoveCollectionOperations(clientAppId, datatypeId, itemId, ct);
                    }
                );

                await aggregator.ExecuteAsync(
                    async () =>
                    {
                        // When no datatype is given, only the AnyDatatype entry for this item is
                        // looked up. Requests stored under a specific datatype for the same item
                        // are not rescheduled by this step.
                        var requestKey = new RequestKey(datatypeId: datatypeId ?? AnyDatatype, itemId: itemId);
                        if (_collectionRequests.TryGetValue(requestKey, out Dictionary<ClientAppId, CollectionRequest> crs)
                            && crs != null)
                        {
                            // Each request still stored under the key is re-evaluated, so the
                            // schedule reflects only the requests that survived removal.
                            foreach (CollectionRequest cr in crs.Values)
                            {
                                if (datatypeId != null)
                                {
                                    _log.Verbose(datatypeId,
                                        $"Updating evaluation schedule after removing request for {datatypeId}");
                                }

                                await UpdateEvaluationSchedule(cr, ct);
                            }
                        }
                    }
                );

                // The null-conditional check treats a null exception list as no failures, so
                // nothing is thrown then.
                if (aggregator.AggregatedExceptions?.Count > 0)
                {
                    aggregator.ThrowIfExceptionsPresent(
                        $"Failures while removing the request(s) and scheduler operation(s) related to {requestSpecificMessage}"
                    );
                }
            }

            /// <summary>
            /// The search scans every key and client without a lock and takes the first request
            /// whose id matches.
            /// </summary>
            public async Task RemoveRequestByIdAsync(CollectionRequestId requestId, CancellationToken cancellationToken)
            {
                CollectionRequest cr = _collectionRequests
                    .SelectMany(requestKey => _collectionRequests[requestKey.Key].Values,
                        (requestKey, request) => new { requestKey, request })
                    .Where(d => d.request.RequestId == requestId).Select(d => d.request).FirstOrDefault();

                // An unknown id throws before the try block, so the finally clause and Stop are
                // not reached.
                if (cr == null)
                {
                    throw new DtpException($"No request with id {requestId} in the scheduler");
                }

                try
                {
                    var key = new RequestKey(cr);
                    using (await _collectionRequestsAccess.AcquireAsync(cr.DatatypeId, cancellationToken))
                    {
                        // A missing key is not an error. An existing key whose dictionary lacks
                        // this client's entry throws, and the lock is still released by the using
                        // block.
                        if (_collectionRequests.ContainsKey(key)
                            && _collectionRequests[key]?.Remove(cr.ClientAppId) != true)
                        {
                            throw new DtpException($"Failed to remove request {requestId}");
                        }
                    }

                    using (await _activeCollectionOperationsAccess.AcquireAsync(cr.DatatypeId, cancellationToken))
                    {
                        // The active operation is disposed only if it belongs to this request id,
                        // so a newer operation under the same key is left running. The entry
                        // itself stays in the dictionary.
                        if (_activeCollectionOperations.ContainsKey(key) &&
                            _activeCollectionOperations[key].Request.RequestId == requestId)
                        {
                            _activeCollectionOperations[new RequestKey(cr)].Dispose();
                        }
                    }

                    // After the removal, requests from other clients under the same key are
                    // rescheduled one by one.
                    if (_collectionRequests.TryGetValue(key, out Dictionary<ClientAppId, CollectionRequest> crs) &&
                        crs != null)
                    {
                        foreach (CollectionRequest collectionRequest in crs.Values)
                        {
                            _log.Verbose(key.DatatypeId,
                                $"Updating evaluation schedule after removing request for {key.DatatypeId}");
                            await UpdateEvaluationSchedule(collectionRequest, cancellationToken);
                        }
                    }
                }
                finally
                {
                    // The request is stopped even when removal or rescheduling throws. cr cannot
                    // be null here because the null case already threw.
                    cr?.Stop();
                }
            }


            /// <summary>
            /// The dictionary starts with only AnyDatatype, set to Enabled. Any other datatype
            /// throws until SetDatatypeStateAsync has stored a state for it.
            /// </summary>
            public DatatypeState GetDatatypeState(DatatypeId datatypeId)
            {
                if (!_datatypeStates.TryGetValue(datatypeId, out DatatypeState state))
                {
                    throw new KeyNotFoundException(
                        $"Current state for {DatatypeNameResolver.GetName(datatypeId)} not found. The datatype may not have been loaded initially.");
                }

                return state;
            }

            public CollectionRequest GetClientRequest(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
                CancellationToken cancellationToken)
            {
                if (datatypeId == null)
                {
                    throw new ArgumentException("datatypeId must be provided");
                }

                // When itemId.IsAll is set, a request for any item of the datatype matches. The
                // first match in enumeration order is returned.
                CollectionRequest request = _collectionRequests
                    .Where(kvp => kvp.Key.DatatypeId == datatypeId && (itemId.IsAll || Equals(kvp.Key.ItemId, itemId)))
                        .Select(kvp => kvp.Value)
                        .Where(kvp => kvp.ContainsKey(clientAppId))
                        .Select(kvp => kvp[clientAppId])
                        .FirstOrDefault();

                // A missing request is reported by throwing rather than by returning null.
                if (request == null)
                {
                    throw new DtpException($"There is no request for {datatypeId} by client {clientAppId}");
                }

                return request;
            }

            /// <summary>
            /// This returns at most one request per key, the one from this client. It returns an
            /// empty list if the client has none.
            /// </summary>
            public List<CollectionRequest> GetAllClientRequests(ClientAppId clientAppId, CancellationToken cancellationToken)
            {
                return _collectionRequests.Select(kvp => kvp.Value).Where(requests => requests.ContainsKey(clientAppId)).Select(requests => requests[clientAppId]).ToList();
            }


            /// <summary>
            /// Collection requests per request key, indexed by the requesting client.
            /// </summary>
            private ConcurrentDictionary<RequestKey, Dictionary<ClientAppId, CollectionRequest>> _collectionRequests =
                new ConcurrentDictionary<RequestKey, Dictionary<ClientAppId, CollectionRequest>>();

            /// <summary>
            /// This is the only semaphore created with AnyDatatype passed to its constructor. The
            /// removal and lookup paths above lock it using the request's own DatatypeId.
            /// </summary>
            private KeyedSemaphore<DatatypeId> _collectionRequestsAccess =
                new KeyedSemaphore<DatatypeId>(new[] { AnyDatatype });

            /// <summary>
            /// Times at which the collection requests of each request key are to be evaluated.
            /// </summary>
            private ConcurrentDictionary<RequestKey, SortedSet<DateTimeOffset>> _evaluationSchedule =
                new ConcurrentDictionary<RequestKey, SortedSet<DateTimeOffset>>();

            /// <summary>
            /// Serializes access to _evaluationSchedule per datatype.
            /// </summary>
            private KeyedSemaphore<DatatypeId> _evaluationScheduleAccess = new KeyedSemaphore<DatatypeId>();

            /// <summary>
            /// Holds one request per key, which GetActiveCollectionRequestIds and
            /// GetActiveCollectionRequestId query.
            /// </summary>
            private ConcurrentDictionary<RequestKey, CollectionRequest> _activeCollectionRequests =
                new ConcurrentDictionary<RequestKey, CollectionRequest>();

            private KeyedSemaphore<DatatypeId> _activeCollectionRequestsAccess = new KeyedSemaphore<DatatypeId>();

            /// <summary>
            /// Holds one operation per key. RemoveRequestByIdAsync disposes it only when its
            /// request id matches the request being removed.
            /// </summary>
            private ConcurrentDictionary<RequestKey, CollectionOperation> _activeCollectionOperations =
                new ConcurrentDictionary<RequestKey, CollectionOperation>();

            private KeyedSemaphore<DatatypeId> _activeCollectionOperationsAccess = new KeyedSemaphore<DatatypeId>();

            /// <summary>
            /// Current state of each datatype known to the scheduler.
            /// </summary>
            private readonly ConcurrentDictionary<DatatypeId, DatatypeState> _datatypeStates =
                new ConcurrentDictionary<DatatypeId, DatatypeState>(
                    new[] { new KeyValuePair<DatatypeId, DatatypeState>(AnyDatatype, DatatypeState.Enabled) });

            /// <summary>
            /// Guards the read-then-write in SetDatatypeStateAsync. GetDatatypeState reads without
            /// it.
            /// </summary>
            private readonly KeyedSemaphore<DatatypeId> _datatypeStatesAccess = new KeyedSemaphore<DatatypeId>();
        }

        #endregion
    }
}
