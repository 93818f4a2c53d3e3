using System.Collections.Concurrent;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.CollectionManager
{
    /// <summary>
    /// A thread-safe, from SRG and API initiated, Event Based collection datatype state manager.
    /// </summary>
    internal partial class EventBasedDatatypeStateManager(
        IDtpLog log,
        IDatatypeStateManagement datatypeStateManagement)
        :
            DebugExProperty(log),
            IDisposable
    {
        private readonly IDatatypeStateManagement _datatypeStateManagement = datatypeStateManagement;
        private readonly IDtpLog _log = log;
        /// <summary>
        /// Single-slot lock that serialises the clean-up's removal with the snapshots taken by
        /// other methods. A request is therefore either seen by those snapshots with its original
        /// state still dropped in time, or already removed.
        /// </summary>
        private readonly SemaphoreSlim _changeRequestsAccess = new(1, 1);

        private readonly ConcurrentDictionary<DatatypeStateChangeRequestId, Request>
            _changeRequests = new();

        /// <summary>
        /// This is an int rather than a bool so Interlocked.CompareExchange can make the first
        /// Dispose call the only one that does any work.
        /// </summary>
        private volatile int _disposedValue;

        /// <summary>
        /// Enables an Event Based datatype for the specified duration and records a Datatype State Change Request. The returned Datatype State Change Request Id can be used at any time to cut
        /// short the lifespan of the state change via <see cref="UndoStateChangeAsync"/>.
        /// </summary>
        /// <param name="datatypeId">To change state of.</param>
        /// <param name="duration">To remain enabled.</param>
        /// <param name="cancellationToken">Associated with the underlying operation.</param>
        internal async Task<DatatypeStateChangeRequestId> EnableAsync(
            DatatypeId datatypeId,
            TimeSpan duration,
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Get the enabling datatype's metadata
            ICollectionDatatypeMetadata collectionDatatypeMetadata = DatatypeMetadataVault.Collection.GetMetadata(datatypeId);

            // GetMetadata returns null for an id that is not a collection datatype, so the lookups
            // below must not run before this check.
            if (collectionDatatypeMetadata == null)
            {
                throw new InvalidOperationException($"{datatypeId} is not a collection datatype.");
            }

            // Check if the enabling datatype is an Event Based datatype
            if (collectionDatatypeMetadata.Trigger != CollectionTrigger.Event)
            {
                throw new InvalidOperationException($"{collectionDatatypeMetadata.Name} ({datatypeId}) must be an Event Based collection datatype.");
            }

            // Check if the enabling duration is equal to or greater than the metadata's shortest collection interval
            if (duration < collectionDatatypeMetadata.ShortestCollectionInterval)
            {
                // The datatype's own minimum is checked before the general duration rules. For
                // example, a 2-minute duration fails here when ShortestCollectionInterval is 5
                // minutes.
                throw new InvalidOperationException($"{duration} is shorter than {collectionDatatypeMetadata.Name}' shortest collection interval ({collectionDatatypeMetadata.ShortestCollectionInterval})");
            }

            RequestDurationValidationHelper.Validate(duration);

            // The state read here becomes OriginalState and is restored when the request ends.
            // Disabled is rejected just below, so a new request never captures Disabled.
            DatatypeState state = await _datatypeStateManagement.GetDatatypeStateAsync(datatypeId, cancellationToken).ConfigureAwait(false);

            if (state == DatatypeState.Disabled)
            {
                throw new DisabledDatatypeException($"The {collectionDatatypeMetadata.Name} ({datatypeId}) datatype is disabled.");
            }

            // Store the request data
            DatatypeStateChangeRequestId
                requestId = DatatypeStateChangeRequestId.New();                                 // Generate a unique datatype state change request id

            Request
                request = new(requestId, datatypeId, state, duration);                          // Store the request data

            // The id comes from DatatypeStateChangeRequestId.New(), so the add is expected to
            // succeed and its result is not checked.
            _changeRequests.TryAdd(requestId, request);
                                                                                                // Log the state change request creation and activate it

            string
                assorted = $"DSCR({requestId})";

            _log.Trace($"{assorted} for {request}");

            // Fire-and-forget: requestId returns before the datatype is enabled. The caller's
            // token only stops the task from being scheduled. Once the task runs, only the
            // request's own token cuts it short.
            _ = Task.Factory.StartNew(
                function: async () =>
                        {
                            // This token is cancelled by UndoStateChangeAsync, by
                            // UndoAllStateChangesAsync, or when a non-Internal role disables the
                            // datatype.
                            CancellationToken
                                ct = request.CancellationToken;                                 // The request cancellation token

                            try
                            {
                                _log.Trace($"{assorted} enabling and sleeping for {duration}");
                                                                                                // Enable the datatype and sleep for timespan
                                await _datatypeStateManagement.SetDatatypeStateAsync(
                                    datatypeId: datatypeId,
                                    state: DatatypeState.Enabled,
                                    role: UserRole.Internal,
                                    ct: ct).ConfigureAwait(false);

                                // Cancelling during the enable or the delay goes through the catch
                                // and then the finally, so the restore logic runs on every path.
                                await Task.Delay(duration, ct).ConfigureAwait(false);

                                _log.Trace($"{assorted} finished sleeping");
                            }
                            catch (OperationCanceledException)
                            {
                                _log.Trace($"{assorted} cancelled");
                            }
                            finally                                                             // Clean-up request data and restore previous datatype state.
                            {
                                // The request token is already cancelled on the undo paths, so
                                // reusing it would abort the lock wait and the restore calls.
                                ct = CancellationToken.None;                                    // Ensure that the clean-up does not get cancelled.

                                try
                                {
                                    using Disposable
                                        access = await _changeRequestsAccess                    // Secure change request access
                                                    .DisposableWaitAsync(TimeSpan.FromSeconds(30), ct)
                                                    .ConfigureAwait(false);

                                    // Removal happens under the lock, so
                                    // IsDatatypeStateChangeAllowedAsync can no longer drop this
                                    // request's OriginalState once it is gone. OriginalState is
                                    // therefore read only after this point.
                                    bool removed = _changeRequests.Remove(requestId, out _);
                                                                                                // Remove the request
                                    _log.Trace($"{assorted} removed({removed}) request({request})");

                                    request.Dispose();                                          // Dispose request

                                    // While another request for the same datatype is still active,
                                    // the original state is handed over to it and restored only
                                    // when the last request ends.
                                    bool othersActive = false;

                                    foreach (Request other in _changeRequests.Values.Where(r => r.DatatypeId == datatypeId))
                                    {
                                        othersActive = true;

                                        if (other.OriginalState is not null && request.OriginalState is not null)
                                        {
                                            other.OriginalState = request.OriginalState;
                                        }
                                    }

                                    // The state is restored only if it is still Enabled and no
                                    // other request for the same datatype is active.
                                    if (!othersActive &&
                                        request.OriginalState is not null &&                    // State was changed
                                        await _datatypeStateManagement.GetDatatypeStateAsync(datatypeId, ct).ConfigureAwait(false) == DatatypeState.Enabled)
                                                                                                // Not changed by another request or role that populated the Original State field to null
                                    {
                                        _log.Trace($"{assorted} restoring to original {request.OriginalState.Value} state");

                                        await _datatypeStateManagement.SetDatatypeStateAsync(
                                            datatypeId: datatypeId,
                                            state: request.OriginalState.Value,
                                            role: UserRole.Internal,
                                            ct: ct).ConfigureAwait(false);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    _log.Error(exception, $"{assorted} during the undoing of the state change.");

                                    // The task is discarded, so this rethrow reaches no caller.
                                    // The log entry is the only record, and no restore is
                                    // attempted after a failure.
                                    throw;
                                }
                            }
                        },
                cancellationToken: cancellationToken);

            return requestId;
        }

        /// <summary>
        /// Checks if an Event Based datatype state change is allowed. For non-Event Based datatypes the result is always true. For Event Based datatype results are:
        /// <ul>
        /// <li>The "<see href="UserRole.Internal">Internal</see>" role - True if requested state is <see href="DatatypeState.Enabled">Enabled</see> or no state change request is active for the datatype.
        /// False otherwise.</li>
        /// 
        /// <li>Other roles - True; the original state of active requests is dropped and, when a disable is requested, the requests are cancelled.</li>
        /// </ul>
        /// </summary>
        /// <param name="datatypeId">Datatype to check.</param>
        /// <param name="state">Requested to set datatype to</param>
        /// <param name="role">Requesting the change.</param>
        /// <param name="ct">Associated with the underlying operation.</param>
        internal async Task<bool> IsDatatypeStateChangeAllowedAsync(
            DatatypeId datatypeId,
            DatatypeState state,
            UserRole role,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
                                                                                                // Get the enabling datatype's metadata
            ICollectionDatatypeMetadata datatypeMetadata = DatatypeMetadataVault.Collection.GetMetadata(datatypeId);

            if (datatypeMetadata == null || datatypeMetadata.Trigger != CollectionTrigger.Event)
            {
                return true;                                                                    // Changing the state of a non-Event Based datatype so always allow
            }

            string
                datatypeName = datatypeMetadata.Name;

            // An Internal disable, or any other non-Enabled state, is refused while any request is
            // active for the datatype.
            if (role == UserRole.Internal)                                                      // Internal role.
            {
                if (state == DatatypeState.Enabled)
                {
                    return true;                                                                // Always Allow the Enabling of an Event Based datatype
                }

                // GetRequestCountAsync takes _changeRequestsAccess itself. SemaphoreSlim is not
                // re-entrant, so it must not be called while this method holds the lock below.
                if (await GetRequestCountAsync(datatypeId, ct).ConfigureAwait(false) == 0)
                {
                    return true;                                                                // Not a state managed Event Based datatype so always allow
                }

                _log.Trace($"Disallowing the change of the Event Based {datatypeName} datatype to {state} as the role is {role}");

                return false;                                                                   // Reject the change of Datatype state
            }

            using Disposable                                                                    // Other roles have priority to change things without regard to the state.
                access = await _changeRequestsAccess
                                .DisposableWaitAsync(TimeSpan.FromSeconds(30), ct)
                                .ConfigureAwait(false);

            // The snapshot is taken under the lock so the clean-up cannot remove or dispose
            // entries mid-loop. The Request objects are shared with the running tasks, so changes
            // made here reach them.
            List<KeyValuePair<DatatypeStateChangeRequestId, Request>>
                datatypeStateChangeRequests = _changeRequests                                   // Get all matching state change requests - snapshot copy (still references the copied items)
                                                .Where(kvp => kvp.Value.DatatypeId == datatypeId).ToList();

            if (datatypeStateChangeRequests.Count == 0)
            {
                _log.Trace($"{datatypeName} is not a managed Event Based datatype so allowing state change");

                return true;                                                                    // Not a state managed Event Based datatype so always allow
            }

            foreach (KeyValuePair<DatatypeStateChangeRequestId, Request> pair in datatypeStateChangeRequests)
            {                                                                                   // Another role takes over this datatype so drop the original datatype state
                (DatatypeStateChangeRequestId _, Request request) = pair;

                try
                {
                    _log.Trace($"Dropping {datatypeName}'s original datatype state. Request: {request}");

                    // The original state is dropped for every requested state, not only Disabled.
                    // When the request ends, whatever this role set is left in place.
                    request.OriginalState = null;                                               // Drop the original datatype state so its not restored when the request ends

                    if (state == DatatypeState.Disabled)
                    {
                        _log.Trace($"{role} will disable the {datatypeName} datatype. Cancelling datatype state change request: {request}");

                        // The woken clean-up then waits on the lock held here, so it sees
                        // OriginalState as null for every request in the snapshot. For any state
                        // other than Disabled, the request runs its full duration without
                        // restoring.
                        await request.CancelAsync().ConfigureAwait(false);                      // Cancel IFF a disable was requested. This will cause the sleeping task to complete and it to restore the original state or do nothing if that state is null.
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged per request and swallowed, so the change is still
                    // allowed.
                    _log.Error(ex, $"While {role} change the {datatypeName} state to {state}");
                }
            }

            _log.Trace($"Allowing an administrator to change the state of {datatypeName} to {state}");

            return true;                                                                        // Non-internal role is changing the state of an Event Based datatype so always allow; original state will never get restored
        }

        /// <summary>
        /// Undoes the Datatype State Change designated by the given <see cref="DatatypeStateChangeRequestId"/>.
        /// </summary>
        /// <param name="requestId">Of the datatype state change request.</param>
        /// <param name="ct">Associated with the underlying operation.</param>
        internal async Task<bool> UndoStateChangeAsync(DatatypeStateChangeRequestId requestId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            Request? request = null;

            // True means cancellation was signalled; the restore happens later in the background
            // task. Calling again before the clean-up removes the entry returns true again.
            if (!_changeRequests.TryGetValue(requestId, out request))
            {
                _log.Trace($"The {requestId} datatype state change request doesn't exist or has already been undone.");

                return false;
            }

            _log.Trace($"Cancelling datatype state change request: {request}");

            await request.CancelAsync().ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Undoes all active datatype state change requests.
        /// </summary>
        /// <param name="ct">Associated with the underlying operation.</param>
        internal async Task UndoAllStateChangesAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // The lock is released before cancelling so the woken clean-ups can acquire it.
            IEnumerable<Request>
                requests = await GetRequestsCopyAsync(ct).ConfigureAwait(false);

            foreach (Request request in requests)
            {
                _log.Trace($"Cancelling datatype state change request: {request}");

                await request.CancelAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Gets a count of the number of requests that exist for the give Datatype Id.
        /// </summary>
        /// <param name="datatypeId">To count.</param>
        /// <param name="ct">Associated with the underlying operation.</param>
        internal async Task<int> GetRequestCountAsync(DatatypeId datatypeId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            using Disposable
                access = await _changeRequestsAccess                                            // Secure change request access
                            .DisposableWaitAsync(TimeSpan.FromSeconds(30), ct)
                            .ConfigureAwait(false);

            return _changeRequests.Count(kvp => kvp.Value.DatatypeId == datatypeId);
        }

        private async Task<IEnumerable<Request>> GetRequestsCopyAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            using Disposable
                access = await _changeRequestsAccess                          // Secure change request access
                            .DisposableWaitAsync(TimeSpan.FromSeconds(30), ct)
                            .ConfigureAwait(false);

            // A list copy lets callers iterate after the lock is released.
            return _changeRequests.Values.ToList();
        }

        public void Dispose()
        {
            if (Interlocked.CompareExchange(ref _disposedValue, 1, 0) == 0)
            {
                // This waits on the async lock synchronously. The clean-up may dispose the same
                // requests, which is harmless because Request.Dispose runs only once.
                foreach (Request request in GetRequestsCopyAsync(CancellationToken.None).GetAwaiter().GetResult())
                {
                    request.Dispose();
                }
            }
        }
    }
}
