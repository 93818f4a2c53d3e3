/*
 * Runs a background loop that, about once a second, picks out each request key whose datatype is
 * Running and whose earliest scheduled time has passed, evaluates those keys in parallel, hands
 * off datatypes whose request dictionaries are all empty, logs timing statistics and raises a
 * completion event. Evaluating a key first consumes its due timetable entries, then picks a
 * candidate request from that key's requests, and only if the candidate needs promotion updates
 * the datatype's collection operation. The removal and update helpers each take a lock keyed by
 * datatype, or by AnyDatatype when no datatype is given, before calling their synchronous
 * overloads. UpdateEvaluationSchedule writes the times the loop later reads, and the loop ends by
 * setting _cancellationEvent once the token source is cancelled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Task = System.Threading.Tasks.Task;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

public sealed partial class CollectionManager
{
   private sealed partial class Scheduler : DebugExProperty, IScheduler, IDisposable
   {
      private async System.Threading.Tasks.Task WatchCollectionRequests()
      {
         // Timing statistics are kept across passes so the min, average and max cover the whole
         // life of the loop.
         var metrics = new ExecutionMetrics();
         var sw = new Stopwatch();

         while (!_tokenSource.Token.IsCancellationRequested)
         {
            try
            {
               sw.Start();

               var now = DateTimeOffset.UtcNow;

               // Each schedule is a sorted set, so FirstOrDefault is its earliest time and default
               // means the set is empty. Example: a set holding 10:00:00.5 and 10:05:00, checked
               // at 10:00:01, is due, so its key is selected.
               var requestKeys = _evaluationSchedule
                                 .Where(kvp => _datatypeStates[kvp.Key.DatatypeId] == DatatypeState.Running)
                                 .Select(kvp => new { kvp, requestKey = kvp.Key })
                                 .Select(d => new { d, nextEvalTime = d.kvp.Value.FirstOrDefault() })
                                 .Where(d => d.nextEvalTime != default && d.nextEvalTime <= now)
                                 .Select(d => d.d.requestKey)
                                 .ToList();

               if (requestKeys.Any())
               {
                  Parallel.ForEach(requestKeys,
                                   new ParallelOptions
                                   {
                                      CancellationToken = _tokenSource.Token
                                   },
                                   requestKey =>
                                   {
                                      // Wait blocks the parallel worker until this key's
                                      // evaluation finishes. If any evaluation throws, for example
                                      // the DtpException from ConsumeTimetableEntry, the rest of
                                      // the pass, including cleanup and the delay, is skipped and
                                      // the loop starts again after the warning is logged.
                                      EvaluateSchedule(requestKey).Wait(_tokenSource.Token);
                                   });
               }

               // Clean up expired collection requests
               var expiredKeys = _collectionRequests
                                 .Where(kvp => _datatypeStates[kvp.Key.DatatypeId] == DatatypeState.Running)
                                 .Select(kvp => new { kvp, requestKey = kvp.Key })
                                 .Where(kvp => _collectionRequests
                                               .Where(other => other.Key.DatatypeId == kvp.requestKey.DatatypeId)
                                               .All(requests => requests.Value.Count == 0))
                                 .Select(kvp => kvp.requestKey)
                                 .ToList();

               // A key is listed when every key of its datatype has an empty request dictionary,
               // so a datatype with keys (D,a) and (D,b), both empty, is passed here twice.
               foreach (RequestKey expiredKey in expiredKeys)
               {
                  await AllDatatypeRequestsExpired(expiredKey.DatatypeId);
               }

               sw.Stop();
               // The milliseconds are cast to int before being recorded and used in the delay
               // calculation.
               var elapsed = (int)sw.ElapsedMilliseconds;
               metrics.Register(elapsed);

               // Statistics are logged on every 50th count rather than every pass to keep the
               // trace output small.
               if ((metrics.EvalCount % 50) == 0)
               {
                  _log.Trace($"Schedule evaluation time stats: " +
                             $"MIN: {metrics.Min} ms, " +
                             $"AVG: {metrics.Average} ms, " +
                             $"MAX: {metrics.Max} ms");
               }

               // Aims for one pass per second but never waits less than 500 ms. Example: a 200 ms
               // pass waits 800 ms; a 700 ms pass waits 500 ms.
               await Task.Delay(Math.Max(500, 1000 - elapsed), _tokenSource.Token);
               sw.Reset();

               if (WatchLoopCompleted != null)
               {
                  // The event receives both the keys evaluated and the keys found empty in this
                  // pass.
                  await WatchLoopCompleted.SafeInvokeAsync(this, new WatchLoopCompletedEventArgs(requestKeys, expiredKeys));
               }
            }
            catch (Exception ex) when (ex is TaskCanceledException or OperationCanceledException)
            {
               // After the token source is cancelled the while condition fails, so this log is
               // followed by the loop exiting.
               _log.Info("WatchCollectionRequests was cancelled");
            }
            catch (Exception ex)
            {
               _log.Warning(ex, "WatchCollectionRequests generated an unexpected exception.");
            }
         }

         // Signals whoever waits on _cancellationEvent that the loop has stopped.
         _cancellationEvent.Set();
      }

      /// <summary>
      /// Branches are tested in order, so when both clientAppId and datatypeId are null the second
      /// branch runs with a null datatype, under the AnyDatatype lock.
      /// </summary>
      private async Task HandleRemoveCollectionRequests(ClientAppId clientAppId,
                                                        DatatypeId? datatypeId,
                                                        ItemId? itemId,
                                                        CancellationToken cancellationToken)
      {
         // Acquire the lock for the specific datatype or the "any datatype"
         using (await _collectionRequestsAccess.AcquireAsync(datatypeId ?? AnyDatatype, cancellationToken))
         {
            if (clientAppId is not null && datatypeId is not null)
            {
               // Remove all requests sent by this app for the given datatype and item id
               HandleRemoveCollectionRequests(clientAppId, datatypeId, itemId);
            }
            else if (clientAppId is null)
            {
               // Remove all requests for the given datatype and item id, independently of who made the request
               HandleRemoveCollectionRequests(datatypeId, itemId);
            }
            else if (datatypeId is null)
            {
               // Remove all requests sent by this app for the given item id, independently of the datatype
               HandleRemoveCollectionRequests(clientAppId, itemId);
            }
            else
            {
               throw new InvalidOperationException($"At least one of {nameof(datatypeId)} or {nameof(clientAppId)} must be specified");
            }
         }
      }

      /// <summary>
      /// Same dispatch as HandleRemoveCollectionRequests but on the active requests and their own
      /// lock; with both arguments null the second branch runs, and there is no throwing branch.
      /// </summary>
      private async System.Threading.Tasks.Task HandleRemoveActiveCollectionRequests(ClientAppId? clientAppId,
                                                                                     DatatypeId? datatypeId,
                                                                                     ItemId? itemId,
                                                                                     CancellationToken ct)
      {
         // Acquire the lock to the collection requests
         using (await _activeCollectionRequestsAccess.AcquireAsync(datatypeId ?? AnyDatatype, ct))
         {
            if (clientAppId is not null && datatypeId is not null)
            {
               // Remove all active collections started by this app for the given datatype and item id
               HandleRemoveActiveCollectionRequests(clientAppId, datatypeId, itemId);
            }
            else if (clientAppId is null)
            {
               // Remove all usages for the given datatype and item id - regardless of the requesting app
               HandleRemoveActiveCollectionRequests(datatypeId, itemId);
            }
            else if (datatypeId is null)
            {
               // Remove all active collections started by a specific app for the given ItemId - regardless of the datatype
               HandleRemoveActiveCollectionRequests(clientAppId, itemId);
            }
         }
      }

      private async System.Threading.Tasks.Task HandleRemoveCollectionOperations(ClientAppId clientAppId,
                                                                                 DatatypeId? datatypeId,
                                                                                 ItemId? itemId,
                                                                                 CancellationToken cancellationToken)
      {
         // When clientAppId is set and datatypeId is null, the second branch removes by app alone
         // and itemId is not used; the third branch runs only when clientAppId is null.
         using (await _activeCollectionOperationsAccess.AcquireAsync(datatypeId ?? AnyDatatype, cancellationToken))
         {
            if (clientAppId is not null && datatypeId is not null)
            {
               // Remove all collections started by this app for the given datatype and item id
               HandleRemoveCollectionOperations(clientAppId, datatypeId, itemId);
            }
            else if (clientAppId is not null)
            {
               // Remove all collections started by a specific app - regardless of the datatype and item id
               HandleRemoveCollectionOperations(clientAppId);
            }
            else
            {
               // Remove all collections for the given datatype and item id - regardless of the launching app
               HandleRemoveCollectionOperations(datatypeId, itemId);
            }
         }
      }

      private async System.Threading.Tasks.Task UpdateCollectionRequests(CollectionRequest request, CancellationToken ct)
      {
         try
         {
            var requestKey = new RequestKey(request);

            // The lock is per datatype, so writes for different datatypes can proceed
            // concurrently.
            using (await _collectionRequestsAccess.AcquireAsync(request.DatatypeId, ct))
            {
               UpdateCollectionRequests(request);
            }
         }
         catch (Exception ex)
         {
            // The failure is logged here and then rethrown, so the caller still sees the
            // exception.
            _log.Error("Failed to write the collection request to the scheduler")
                .Debug(ex);

            throw;
         }
      }

      private async System.Threading.Tasks.Task UpdateEvaluationSchedule(CollectionRequest request, CancellationToken cancellationToken)
      {
         try
         {
            var requestKey = new RequestKey(request);

            // Both the received and expiry times are added, so the watch loop evaluates this key
            // once when the request arrives and again when it expires.
            using (await _evaluationScheduleAccess.AcquireAsync(request.DatatypeId, cancellationToken))
            {
               bool addedStart = false;
               bool addedStop = false;

               // A new key gets a set seeded with both times; an existing key has them merged into
               // its set.
               _evaluationSchedule.AddOrUpdate(requestKey,
                                               // Add if not there
                                               _ =>
                                               {
                                                  var sortedDateTimes = new SortedSet<DateTimeOffset>();
                                                  sortedDateTimes.Add(request.Received);
                                                  sortedDateTimes.Add(request.Expires);

                                                  addedStart = true;
                                                  addedStop = true;
                                                  return sortedDateTimes;
                                               },
                                               // Update if already there
                                               (_, sortedDateTimes) =>
                                               {
                                                  // SortedSet.Add returns false for a time already
                                                  // present, so the flags are true only for times that
                                                  // were newly added and only those are logged.
                                                  addedStart = sortedDateTimes.Add(request.Received);
                                                  addedStop = sortedDateTimes.Add(request.Expires);
                                                  return sortedDateTimes;
                                               });

               if (addedStart)
               {
                  _log.Verbose($"{nameof(UpdateEvaluationSchedule)}: Updated evaluation time table for {requestKey} upon receiving request {request.RequestId} " +
                               $"Time received: {request.Received}.");
               }

               if (addedStop)
               {
                  _log.Verbose($"{nameof(UpdateEvaluationSchedule)}: Updated evaluation time table for {requestKey} upon receiving request {request.RequestId} " +
                               $"Time to expire: {request.Expires}.");
               }
            }
         }
         catch (Exception ex)
         {
            var msg = $"Failed to update the evaluation schedule for request {request.RequestId}";

            _log.Error(request.DatatypeId, msg)
                .Debug(request.DatatypeId, ex, msg);

            throw;
         }
      }

      private async System.Threading.Tasks.Task EvaluateSchedule(RequestKey requestKey)
      {
         // The steps below must run in this order: due entries are removed first, so the same
         // times are not selected again on the next pass.
         _log.Verbose(requestKey.DatatypeId, $"{nameof(EvaluateSchedule)}: Evaluating schedule for datatype|itemId {requestKey}...");

         await ConsumeTimetableEntry(requestKey);

         CollectionRequest activeRequestCandidate = await GetActiveRequestCandidate(requestKey);

         // Check if we need to promote a request from the collection requests
         if (!(await PromoteIfNeedsPromotion(activeRequestCandidate)))
         {
            return;
         }

         await UpdateDatatypeCollectionOperation(activeRequestCandidate);
      }

      private async System.Threading.Tasks.Task ConsumeTimetableEntry(RequestKey requestKey)
      {
         using (await _evaluationScheduleAccess.AcquireAsync(requestKey.DatatypeId, _tokenSource.Token))
         {
            // Removes every time up to now for this key. Throws if the key has no schedule or
            // nothing was due, for example when another pass has already consumed the entry; the
            // exception reaches Parallel.ForEach in the watch loop.
            if (!(_evaluationSchedule.TryGetValue(requestKey, out SortedSet<DateTimeOffset>? schedule) && (schedule.RemoveWhere(date => date <= DateTimeOffset.UtcNow) > 0)))
            {
               throw new DtpException($"Failed to process schedule evaluation for {requestKey}.");
            }
         }
      }

      private async Task<CollectionRequest> GetActiveRequestCandidate(RequestKey requestKey)
      {
         CollectionRequest? activeRequestCandidate = null;

         using (await _collectionRequestsAccess.AcquireAsync(requestKey.DatatypeId, _tokenSource.Token))
         {
            // Expired requests are dropped from the stored dictionary, but the candidate is chosen
            // from the earlier snapshot in requests. Ordering by the bool puts false (unexpired)
            // before true, then the shortest Interval wins. Example: unexpired requests with
            // intervals 5 s and 2 s give the 2 s one; if all have expired, the expired one with
            // the shortest interval is still returned.
            if (_collectionRequests.TryGetValue(requestKey, out Dictionary<ClientAppId, CollectionRequest>? requests))
            {
               // Remove expired requests
               _collectionRequests[requestKey] = requests.Where(kvp => kvp.Value.Expires > DateTimeOffset.UtcNow)
                                                         .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

               // Select the most eager request candidate, still-valid requests first
               activeRequestCandidate = requests.OrderBy(kvp => kvp.Value.Expires <= DateTimeOffset.UtcNow).ThenBy(kvp => kvp.Value.Interval)
                                                .Select(kvp => kvp.Value)
                                                .FirstOrDefault();
            }

            // Reached when the key has no entry or its dictionary is empty; the throw ends this
            // key's evaluation.
            if (activeRequestCandidate is null)
            {
               throw new DtpException($"Failed to get requests for datatype|itemId {requestKey}.");
            }
         }

         return activeRequestCandidate;
      }
   }
}
