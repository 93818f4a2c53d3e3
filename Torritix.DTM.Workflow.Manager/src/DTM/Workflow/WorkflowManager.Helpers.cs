/*
 * Helpers for the workflow manager: the code streams the per-datatype results of a finished
 * workflow, records status changes and pushes them to subscribed clients, and builds three static
 * maps from datatype id to type. It also tears down running work when the manager is disposed.
 * Instance state is shared with the rest of the partial class: the status cache, the observer and
 * subscription dictionaries, the task table and the token source. An Init method must have filled
 * its map before the matching lookup can return true. Results are only streamed once the workflow
 * record passes the completion check, which throws otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Metadata;

namespace Torritix.DTM.Workflow
{
    public partial class WorkflowManager : Client.Framework.Interfaces.IAgentPlugin, Client.Framework.Common.IFrameworkPlugin, IWorkflowManager, TechHub.Sdk.Common.PluginInterfaces.IInitializationNotificationSupport, IDisposable
    {
        /// <summary>
        /// Static, so all manager instances share these maps. Each is filled once by its Init
        /// method, and each dictionary is its own lock for both filling and lookup.
        /// </summary>
        private static readonly Dictionary<DatatypeId, Type> _collectionDatatypeIdToTypeMap = [];
        private static readonly Dictionary<DatatypeId, Type> _alertDatatypeIdToTypeMap = [];
        private static readonly Dictionary<DatatypeId, Type> _analyticDatatypeIdToTypeMap = [];

        private record ActionRetrievalResult(bool Success, IEnumerable<ActionElement> DataTypes, ActionPriority? Priority);

        /// <summary>
        /// Lazily yields one result per tuple from the with-datatypes delegate. It reads the first
        /// workflow record, stops with no results if there is none, and throws before yielding
        /// anything if the workflow is not complete. For each tuple it either yields the error or
        /// loads that row's saved items.
        /// </summary>
        private async IAsyncEnumerable<WorkflowResult<T>> GetDatatypeItemsHelperAsync<T>(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> datatypeIds, Func<long, IEnumerable<DatatypeId>, CancellationToken, IAsyncEnumerable<(DatatypeId DatatypeId, long? Row, Exception Exception)>> getDatatypeRowIdAndExceptionWithDatatypesFunc, Func<long, CancellationToken, IAsyncEnumerable<(DatatypeId DatatypeId, long? Row, Exception Exception)>> getDatatypeRowIdAndExceptionWithoutDatatypesFunc, Func<ClientAppId, IEnumerable<long>, CancellationToken, IAsyncEnumerable<(DatatypeId DatatypeId, T DatatypeItem)>> retrieveSavedDataFunc, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken) where T : IDatatypeItem
        {
            ArgumentNullException.ThrowIfNull(clientAppId);
            ArgumentNullException.ThrowIfNull(workflowId);
            ArgumentNullException.ThrowIfNull(datatypeIds);
            ArgumentNullException.ThrowIfNull(getDatatypeRowIdAndExceptionWithDatatypesFunc);
            ArgumentNullException.ThrowIfNull(getDatatypeRowIdAndExceptionWithoutDatatypesFunc);
            ArgumentNullException.ThrowIfNull(retrieveSavedDataFunc);
            // In an async iterator these checks run on the first MoveNextAsync, not when the
            // method is called, so bad arguments surface during enumeration.
            cancellationToken.ThrowIfCancellationRequested();

            // Only the first record of this stream is read. Any further records are ignored.
            await using var workflowEnumerator = (_dataManager.GetWorkflowWithAllRowsAsync(workflowId, cancellationToken)).ConfigureAwait(false).GetAsyncEnumerator();

            if (!await workflowEnumerator.MoveNextAsync())
                yield break;

            var workflow = workflowEnumerator.Current;
            EnsureWorkflowIsComplete(workflow);

            // Assumes the record carries a row id. The workflow's row id and the requested
            // datatype ids scope which rows the delegate reports.
            await using var rowEnumerator = (getDatatypeRowIdAndExceptionWithDatatypesFunc(workflow.RowId.Value, datatypeIds, cancellationToken)).ConfigureAwait(false).GetAsyncEnumerator();

            while (await rowEnumerator.MoveNextAsync())
            {
                var (datatypeId, row, exception) = rowEnumerator.Current;
                // A failure or a missing row both become an item-less result. For example, the
                // tuple (A, null, null) yields a result for A with default items and a null
                // exception, so callers must check the items as well as the exception.
                if (exception != null || row == null)
                {
                    yield return new WorkflowResult<T>(datatypeId, default, exception);
                }
                else
                {
                    // The item delegate is called once per row, with a one-element row list. The
                    // datatype it returns is discarded, and the items are attributed to the
                    // tuple's datatype id.
                    await using var itemEnumerator = (retrieveSavedDataFunc(clientAppId, [row.Value], cancellationToken)).ConfigureAwait(false).GetAsyncEnumerator();
                    var datatypeItems = new List<T>();
                    while (await itemEnumerator.MoveNextAsync())
                    {
                        var (_, dataItem) = itemEnumerator.Current;
                        datatypeItems.Add(dataItem);
                    }

                    // Items are buffered, so each result holds every item for the row. A row with
                    // no saved items yields an empty array, not null.
                    yield return new WorkflowResult<T>(datatypeId, datatypeItems.ToArray(), null);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Maps the status to an exception: canceled gives the canceled exception, running,
        /// pending, configuring and retrieve give the incomplete exception, and failed or unknown
        /// give the failed exception. Any other status passes. For example, a workflow in retrieve
        /// status throws WorkflowIncompleteException.
        /// </summary>
        private void EnsureWorkflowIsComplete(WorkflowRecord workflowRecord)
        {
            if (workflowRecord.Status is WorkflowCanceledStatus)
                throw new WorkflowCanceledException($"Workflow {workflowRecord.WorkflowId} was canceled. No data results will be available.");

            if (workflowRecord.Status is WorkflowRunningStatus or WorkflowPendingStatus or WorkflowConfiguringStatus or WorkflowRetrieveStatus)
                throw new WorkflowIncompleteException($"Workflow {workflowRecord.WorkflowId} is not yet complete.");

            if (workflowRecord.Status is WorkflowFailedStatus or WorkflowUnknownStatus)
                throw new WorkflowFailedException($"Workflow {workflowRecord.WorkflowId} failed to complete. No data results will be available.");
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls no-ops once disposal has completed.
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Cancelling the shared source first lets work observing its token stop before the
                // tasks below are waited on.
                _tokenSource.Cancel();
                _tokenSource.Dispose();

                _clientAppIdToDefinitionsDictionary.Clear();

                foreach (var task in _workflowIdToTask.Values)
                {
                    task.Cancel();
                    // Blocks the calling thread until each task ends. WaitForCompletionAsync
                    // swallows task exceptions, so one failed task does not stop the loop.
                    task.WaitForCompletionAsync().GetAwaiter().GetResult();
                }

                _workflowIdToTask.Clear();

                _agent.PluginManager.PluginsStarted -= PluginsStarted;
                // Only set on the disposing path. A call with false leaves the flag false and
                // releases nothing.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Caches the status, persists it, then notifies the client, in that order. A null status,
        /// client or workflow id returns without changing anything. A failed notification is stored
        /// as a missed notification instead of being thrown.
        /// </summary>
        private async Task UpdateWorkflowStatusAndNotifyClientAsync(ClientAppId clientAppId, WorkflowId workflowId, WorkflowStatus? workflowStatus, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            if (workflowStatus == null)
            {
                return;
            }

            if (clientAppId == null)
            {
                return;
            }

            if (workflowId == null)
            {
                return;
            }

            // The newest status always replaces the cached one, whatever it was.
            _workflowIdToCurrentWorkflowStatusDictionary.AddOrUpdate(workflowId, workflowStatus, (_, _) => workflowStatus);

            await _dataManager.SetWorkflowStatusAsync(workflowId, workflowStatus, ct).ConfigureAwait(false);

            //let the client know the workflow status
            if (!_clientAppIdToWorkflowStatusObserverDictionary.TryGetValue(clientAppId, out var observer))
            {
                _log?.Trace($"Client {clientAppId} has not been registered for workflow notifications. Skipping notification.");
                return;
            }

            // A registered observer is not enough. The client must also have subscribed to this
            // specific workflow to be notified.
            if (!_workflowSubscriptions.TryGetValue(clientAppId, out var workflows) || !workflows.Contains(workflowId))
            {
                _log?.Trace($"Client {clientAppId} has not subscribed to workflow {workflowId}. Skipping notification.");
                return;
            }

            try
            {
                observer.OnNext(new WorkflowStatusChangeEventArgs(workflowId, workflowStatus));
                _log?.Trace($"Notified client {clientAppId} of workflow {workflowId} status {workflowStatus}.");
            }
            catch (Exception ex)
            {
                _log?.Trace($"Failed to notify client {clientAppId} of workflow {workflowId} status {workflowStatus}.");
                _log?.Info($"Saving the event to DB, to be propagated later to the client {clientAppId} for the workflow {workflowId} and status {workflowStatus}. Exception: {ex}");
                // Runs after the cache and database already hold the new status. An exception from
                // this save propagates to the caller.
                await _dataManager.SaveWorkflowMissedNotificationAsync(clientAppId, workflowId, ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A non-empty map counts as already initialized, so later calls return at once. If the
        /// mapper yields no types, the map stays empty and each call queries it again. On a
        /// duplicate id the DtpException leaves the entries added before it in place, so the next
        /// call sees a non-empty map and returns.
        /// </summary>
        private static void InitAllCollectionDatatypeIdToTypeDictionary()
        {
            lock (_collectionDatatypeIdToTypeMap)
            {
                if (_collectionDatatypeIdToTypeMap.Any())
                {
                    return;
                }

                var collectionDatatypeTypes = DatatypeIdMapper.GetCollectionDatatypes();
                foreach (var collectionDatatypeType in collectionDatatypeTypes)
                {
                    var datatypeId = DatatypeIdMapper.GetDatatypeId(collectionDatatypeType);
                    if (!_collectionDatatypeIdToTypeMap.TryAdd(datatypeId, collectionDatatypeType))
                    {
                        throw new TechHub.Sdk.Exceptions.DtpException($"Datatype id [{datatypeId}] of {collectionDatatypeType.Name} is duplicated");
                    }
                }
            }
        }

        /// <summary>
        /// Same one-time fill as the collection map, using the alert datatypes from the mapper.
        /// </summary>
        private static void InitAllAlertDatatypeIdToTypeDictionary()
        {
            lock (_alertDatatypeIdToTypeMap)
            {
                if (_alertDatatypeIdToTypeMap.Any())
                {
                    return;
                }

                var alertDatatypeTypes = DatatypeIdMapper.GetAlertDatatypes();
                foreach (var alertDatatypeType in alertDatatypeTypes)
                {
                    var datatypeId = DatatypeIdMapper.GetDatatypeId(alertDatatypeType);
                    if (!_alertDatatypeIdToTypeMap.TryAdd(datatypeId, alertDatatypeType))
                    {
                        throw new TechHub.Sdk.Exceptions.DtpException($"Datatype id [{datatypeId}] of {alertDatatypeType.Name} is duplicated");
                    }
                }
            }
        }

        /// <summary>
        /// Same one-time fill as the collection map, using the analysis datatypes from the mapper.
        /// </summary>
        private static void InitAllAnalysisDatatypeIdToTypeDictionary()
        {
            lock (_analyticDatatypeIdToTypeMap)
            {
                if (_analyticDatatypeIdToTypeMap.Any())
                {
                    return;
                }

                var analysisDatatypeTypes = DatatypeIdMapper.GetAnalysisDatatypes();
                foreach (var analysisDatatypeType in analysisDatatypeTypes)
                {
                    var datatypeId = DatatypeIdMapper.GetDatatypeId(analysisDatatypeType);
                    if (!_analyticDatatypeIdToTypeMap.TryAdd(datatypeId, analysisDatatypeType))
                    {
                        throw new TechHub.Sdk.Exceptions.DtpException($"Datatype id [{datatypeId}] of {analysisDatatypeType.Name} is duplicated");
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same lock as the fill, so a lookup never sees a half-built map. It returns
        /// false for every id until InitAllCollectionDatatypeIdToTypeDictionary has run.
        /// </summary>
        private static bool GetCollectionDatatypeByDatatypeId(DatatypeId datatypeId, out Type type)
        {
            lock (_collectionDatatypeIdToTypeMap)
            {
                return _collectionDatatypeIdToTypeMap.TryGetValue(datatypeId, out type); ;
            }
        }

        /// <summary>
        /// Returns false for every id until InitAllAlertDatatypeIdToTypeDictionary has filled the
        /// alert map.
        /// </summary>
        private static bool GetAlertDatatypeByDatatypeId(DatatypeId datatypeId, out Type type)
        {
            lock (_alertDatatypeIdToTypeMap)
            {
                return _alertDatatypeIdToTypeMap.TryGetValue(datatypeId, out type); ;
            }
        }

        /// <summary>
        /// Returns false for every id until InitAllAnalysisDatatypeIdToTypeDictionary has filled
        /// the analytic map.
        /// </summary>
        private static bool GetAnalysisDatatypeByDatatypeId(DatatypeId datatypeId, out Type type)
        {
            lock (_analyticDatatypeIdToTypeMap)
            {
                return _analyticDatatypeIdToTypeMap.TryGetValue(datatypeId, out type); ;
            }
        }

        /// <summary>
        /// Disposable handed back for a client's observer registration. Disposing it removes the
        /// client's entry from the shared observer dictionary.
        /// </summary>
        private class Unsubscriber : IDisposable
        {
            private readonly ConcurrentDictionary<ClientAppId, IObserver<WorkflowStatusChangeEventArgs>> _observers;
            private readonly IObserver<WorkflowStatusChangeEventArgs> _observer;
            private readonly TechHub.Sdk.Common.Utilities.Logging.IDtpLog _log;
            private readonly ClientAppId _clientAppId;

            public Unsubscriber(ClientAppId clientAppId, ConcurrentDictionary<ClientAppId, IObserver<WorkflowStatusChangeEventArgs>> observers, IObserver<WorkflowStatusChangeEventArgs> observer, TechHub.Sdk.Common.Utilities.Logging.IDtpLog log)
            {
                this._observers = observers;
                this._observer = observer;
                this._log = log;
                this._clientAppId = clientAppId;
            }

            public void Dispose()
            {
                if (_observer != null)
                {
                    _log?.Info($"Removing and workflow observer for client {_clientAppId}.");
                    // Removal is by client id, so it drops whichever observer is currently
                    // registered for that client. With a null observer nothing is removed.
                    _observers.Remove(_clientAppId, out var _);
                }
            }
        }

        /// <summary>
        /// Wraps a task that does not run until Start is called, together with its own token
        /// source.
        /// </summary>
        private class CancellableTask : IDisposable
        {
            private readonly CancellationTokenSource _cts;
            private readonly Task _task;

            public CancellableTask(Action<CancellationToken> action)
            {
                _cts = new CancellationTokenSource();
                // The token goes to both the action and the Task constructor. If Cancel runs
                // before Start, the task becomes Canceled without the action ever running.
                _task = new Task(() => action(_cts.Token), _cts.Token);
            }

            public void Start()
            {
                // Only a task still in Created can start. A second Start, or a Start after an
                // early Cancel, throws.
                if (_task.Status != TaskStatus.Created)
                {
                    throw new InvalidOperationException("Task is already started.");
                }

                _task.Start();
            }

            public void Cancel()
            {
                if (!_cts.IsCancellationRequested)
                {
                    _cts.Cancel();
                }
            }

            /// <summary>
            /// Never throws: cancellation and faults are caught and written to the console. Callers
            /// that need the outcome must read Status afterwards.
            /// </summary>
            public async Task WaitForCompletionAsync()
            {
                try
                {
                    await _task.ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("Task was canceled.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Task encountered an exception: {ex.Message}");
                }
            }

            public TaskStatus Status => _task.Status;

            public bool IsDisposed
            {
                get;
                private set;
            }

            /// <summary>
            /// Task.Dispose throws if the task has not reached a final state, so the wrapped task
            /// must have completed, faulted or been canceled before this runs.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (IsDisposed) return;

                if (disposing)
                {
                    _cts.Cancel();
                    _task.Dispose();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
