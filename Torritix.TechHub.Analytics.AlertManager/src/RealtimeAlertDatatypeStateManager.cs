using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

using System.Collections.Concurrent;

namespace Torritix.TechHub.Analytics.AlertManager
{
   internal class RealtimeAlertDatatypeStateManager : DebugExProperty, IDisposable
   {
      private readonly IDatatypeStateManagement _datatypeStateManagement;
      readonly IDtpLog _log;
      readonly ConcurrentDictionary<DatatypeStateChangeRequestId, DatatypeStateChangeRequest> _changeRequests = new();
      readonly SemaphoreSlim _changeRequestsAccess = new(1, 1);
      readonly TimeSpan MinimumDuration = TimeSpan.FromSeconds(30);
      readonly TimeSpan MaximumDuration = TimeSpan.FromDays(30);
      private volatile int _disposedValue;

      internal RealtimeAlertDatatypeStateManager(IDtpLog log, IDatatypeStateManagement datatypeStateManagement) : base(log)
      {
         _log = log;
         _datatypeStateManagement = datatypeStateManagement;
      }

      /// <summary>
      /// Throws an exception if the datatype is disabled.
      /// </summary>
      /// <param name="appId">The application identifier to associate with the request.</param>
      /// <param name="datatypeId">The datatype identifier.</param>
      /// <param name="duration">The length of time to keep the datatype enabled.</param>
      /// <returns>The unique identifier for the request.</returns>
      /// <exception cref="InvalidOperationException"> if the <paramref name="datatypeId"/> isn't for a Realtime Alert datatype.</exception>
      /// <exception cref="DisabledDatatypeException"> if the <paramref name="datatypeId"/> is disabled.</exception>
      /// <exception cref="OperationCanceledException">If <paramref name="cancellationToken"/> either was canceled before this method is called.</exception>
      internal async Task<DatatypeStateChangeRequestId> EnableAsync(ClientAppId appId, DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken)
      {
         cancellationToken.ThrowIfCancellationRequested();

         // A null from the vault means the id is not an Alert datatype, so it is reported the same
         // way as a non-Realtime one.
         IAlertDatatypeMetadata metadata = DatatypeMetadataVault.Alert.GetMetadata(datatypeId) ?? throw new InvalidOperationException($"{datatypeId} is not an Alert datatype.");

         if (metadata.AlertType != AlertType.RealTime)
         {
            throw new InvalidOperationException($"{metadata.Name} ({datatypeId}) is not a Realtime Alert datatype.");
         }

         // Durations below 30 seconds are refused here; the shared helper then applies its own
         // duration checks.
         if (duration < MinimumDuration)
         {
            throw new InvalidOperationException($"{duration} is shorter than {MinimumDuration}");
         }

         RequestDurationValidationHelper.Validate(duration);

         DatatypeState currentState = await _datatypeStateManagement.GetDatatypeStateAsync(datatypeId, cancellationToken).ConfigureAwait(false);

         // Only a datatype that is not Disabled can be temporarily enabled; the state read here is
         // the one restored when the request ends.
         if (currentState == DatatypeState.Disabled)
         {
            throw new DisabledDatatypeException();
         }

         DatatypeStateChangeRequestId requestId = GuidIdentifier<DatatypeStateChangeRequestId>.New();
         DatatypeStateChangeRequest request = new(appId, requestId, datatypeId, currentState, duration);

         // A freshly generated GUID key is assumed never to collide, so the TryAdd result is
         // discarded.
         _ = _changeRequests.TryAdd(requestId, request);            // The key won't exist so just make all the assumptions it is invariably true.

         string header = $"DSCR({requestId})";

         _log.Trace($"{header} for {request}");

         // The background task enables the datatype, waits for the duration, then removes the
         // request and restores the state; the caller gets the id before any of this has finished,
         // so the datatype may not be enabled yet when EnableAsync returns.
         _ = Task.Factory.StartNew(async () =>
         {
            CancellationToken ct = request.CancellationToken;

            try
            {
               _log.Trace($"{header} enabling and sleeping for {duration}");

               // The state is read again because other changes may happen between the request
               // being recorded and this task starting; a mismatch is only logged and the datatype
               // is enabled anyway.
               currentState = await _datatypeStateManagement.GetDatatypeStateAsync(datatypeId, ct).ConfigureAwait(false);

               if (request.OriginalState != currentState)
               {
                  _log.Error($"The {request.DatatypeId} datatype state was changed externally to {currentState} but it is still being enabled");
               }

               await _datatypeStateManagement.SetDatatypeStateAsync(datatypeId, DatatypeState.Enabled, UserRole.NonAdmin, ct).ConfigureAwait(false);

               await Task.Delay(duration, ct).ConfigureAwait(false);

               _log.Trace($"{header} finished sleeping");
            }
            catch (OperationCanceledException)
            {
               _log.Trace($"{header} canceled");
            }
            finally
            {
               // Resetting the token means the semaphore wait, the state read and the restore
               // below run even when the request was cancelled or the manager disposed, so an
               // enabled datatype is still put back.
               ct = CancellationToken.None;     // Do not allow the cleanup request to be canceled.

               try
               {
                  // Taking the semaphore here serialises removal and restore against the
                  // administrator path, which clears OriginalState while holding the same lock;
                  // without it a restore could race an override.
                  using (_ = await _changeRequestsAccess.DisposableWaitAsync(MinimumDuration, ct).ConfigureAwait(false))
                  {
                     bool removed = _changeRequests.Remove(requestId, out DatatypeStateChangeRequest? x);
                     _log.Trace($"{header} removed({removed}) request({request})");
                     request.Dispose();

                     // OriginalState is cleared to null when an administrator overrides the
                     // request, so then nothing is restored. A state that is no longer Enabled is
                     // also left as it is.
                     if (request.OriginalState != null && await _datatypeStateManagement.GetDatatypeStateAsync(datatypeId, ct).ConfigureAwait(false) == DatatypeState.Enabled)
                     { 
                        _log.Trace($"{header} restoring to original {request.OriginalState.Value} state");
                        await _datatypeStateManagement.SetDatatypeStateAsync(datatypeId, request.OriginalState.Value, UserRole.NonAdmin, ct).ConfigureAwait(false);
                     }
                  }
               }
               catch (Exception ex)
               {
                  _log.Error(ex, $"{header} during the undoing of the state change.");
                  // Rethrowing ends the background task as faulted; nothing observes it, so the
                  // log entry above is the only record of a failed restore.
                  throw;
               }
            }
         }, CancellationToken.None);

         return requestId;
      }

      /// <summary>
      /// Verifies whether the Datatype State can be changed to <paramref name="state"/>
      /// </summary>
      /// <param name="datatypeId">The datatype identifier being updated.</param>
      /// <param name="state">The new <see cref="DatatypeState"/> value.</param>
      /// <param name="role">The <see cref="UserRole"/> trying to change the state.</param>
      /// <param name="ct">Cooperative cancellation mechanism.</param>
      /// <returns>True if the datatype isn't a Realtime Alert datatype or if the operation is authorized.</returns>
      /// <exception cref="DatatypeMetadataException">If it couldn't determine what type of datatype it is.</exception>
      internal async Task<bool> IsDatatypeStateChangeAllowedAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
      {
         ct.ThrowIfCancellationRequested();

         // A null metadata makes the comparison below true, so a datatype that is not an Alert is
         // always allowed.
         IAlertDatatypeMetadata metadata = DatatypeMetadataVault.Alert.GetMetadata(datatypeId);

         if (metadata?.AlertType != AlertType.RealTime)
         {
            return (true);
         }

         string name = metadata.Name;

         // Users are let through when enabling, or when no requests are outstanding; they are
         // refused only when disabling or otherwise changing a datatype that still has active
         // requests.
         if (role == UserRole.NonAdmin)
         {
            if (state == DatatypeState.Enabled)
            {  // Only administrators can enable a Realtime Alert datatype. For users that means they were denied permission.
               return (true);
            }
            else if (await GetRequestCountAsync(datatypeId, ct).ConfigureAwait(false) == 0)
            {  // A Realtime Alert datatype is being disabled by a user so it needs to be enabled by an administrator for it to collect data.
               return (true);
            }
            else
            { // Only administrators can override outstanding requests
               _log.Trace($"Disallowing the change of the {name} datatype to {state} as the role is {role}");
               return (false);
            }
         }

         using Disposable access = await _changeRequestsAccess.DisposableWaitAsync(MinimumDuration, ct).ConfigureAwait(false);

         var list = _changeRequests.Where(kvp => kvp.Value.DatatypeId == datatypeId).ToList();

         // An empty list here means no outstanding request exists for this Realtime Alert
         // datatype, so the administrator change goes ahead with nothing to override.
         if (list.Count == 0)
         {
            _log.Trace($"{name} is not a Realtime Alert datatype so allowing state change");
            return (true);
         }

         // Every matching request loses its original state, so none of them restores it when it
         // ends; the administrator's change then stays. Only a Disabled target also cancels the
         // requests.
         foreach (var (_, x) in list)
         {
            try
            {
               _log.Trace($"Dropping {name}'s original datatype state. Request: {x}");
               x.OriginalState = null;

               if (state == DatatypeState.Disabled)
               {
                  _log.Trace($"{role} will disable the {name} datatype. Cancelling datatype state change request: {x}");
                  await x.CancelAsync().ConfigureAwait(false);
               }
            }
            catch (Exception ex)
            {
               _log.Error(ex, $"While {role} change the {name} state to {state}");
            }
         }

         _log.Trace($"Allowing an administrator to change the state of {name} to {state}");
         return (true);
      }

      /// <summary>
      /// Returns a list of all outstanding DatatypeStateChangeRequests for a given application and datatype.
      /// </summary>
      /// <param name="appId">Client application identifier</param>
      /// <param name="datatypeId">Datatype identifier to retrieve the requests for.</param>
      /// <param name="ct">Cooperative cancellation mechanism.</param>
      /// <returns>Enumerable of outstanding requests.</returns>
      internal async Task<IEnumerable<Torritix.TechHub.Common.DatatypeStateChangeRequest>> RetrieveRequestsAsync(ClientAppId appId, DatatypeId datatypeId, CancellationToken ct)
      {
         ct.ThrowIfCancellationRequested();

         // The query runs lazily over the live dictionary, so the caller sees requests as they are
         // when it enumerates, not as they were at this call.
         return (await Task.FromResult(_changeRequests.Where(kvp => kvp.Value.DatatypeId == datatypeId && kvp.Value.ClientAppId == appId).Select(kvp => GetDatatypeStateChangeRequest(kvp.Value))).ConfigureAwait(false));
      }

      internal async Task CancelAsync(ClientAppId appId, DatatypeStateChangeRequestId requestId, CancellationToken ct)
      {
         ct.ThrowIfCancellationRequested();

         DatatypeStateChangeRequest? request = null;

         // A missing id also covers requests that have already finished, because the cleanup step
         // removes them from the dictionary.
         if (!_changeRequests.TryGetValue(requestId, out request))
         {
            string text = $"The {requestId} datatype state change request doesn't exist or has already been undone.";
            _log.Error(text);
            throw new InvalidRequestIdException(text);
         }

         // A request can only be cancelled by the application that made it; administrators go
         // through IsDatatypeStateChangeAllowedAsync instead.
         if (request.ClientAppId != appId)
         {
            string text = $"The {requestId} datatype state change request is not associated with the application identified by {appId}.";
            _log.Error(text);
            throw new DtpException(text);
         }

         _log.Trace($"Cancelling datatype state change request: {request}");

         await request.CancelAsync().ConfigureAwait(false);
      }

      /// <summary>
      /// Returns the number of outstanding <see cref="DatatypeStateChangeRequest"/> for a given datatype.
      /// </summary>
      /// <param name="datatypeId">Datatype identifier to retrieve the requests for.</param>
      /// <returns>Number of outstanding requests.</returns>
      internal async Task<int> GetRequestCountAsync(DatatypeId datatypeId, CancellationToken ct)
      {
         // A null application id counts requests from every application for the datatype.
         return (await GetRequestCountAsync(null, datatypeId, ct).ConfigureAwait(false));
      }

      /// <summary>
      /// Returns the number of outstanding <see cref="DatatypeStateChangeRequest"/> for a given application and datatype.
      /// </summary>
      /// <param name="appId">Client application identifier.</param>
      /// <param name="datatypeId">Datatype identifier to retrieve the requests for.</param>
      /// <returns>Number of outstanding requests.</returns>
      internal async Task<int> GetRequestCountAsync(ClientAppId? appId, DatatypeId datatypeId, CancellationToken ct)
      {
         ct.ThrowIfCancellationRequested();

         using Disposable access = await _changeRequestsAccess.DisposableWaitAsync(MinimumDuration, ct).ConfigureAwait(false);

         // Counting is done under the semaphore so it does not interleave with a cleanup that is
         // removing a request.
         return (appId == null
            ? _changeRequests.Count(kvp => kvp.Value.DatatypeId == datatypeId)
            : _changeRequests.Count(kvp => kvp.Value.DatatypeId == datatypeId && kvp.Value.ClientAppId == appId));
      }

      /// <summary>
      /// Cancels any outstanding state change requests
      /// </summary>
      public void Dispose()
      {
         // CompareExchange makes Dispose run only once, even when called concurrently.
         if (0 != Interlocked.CompareExchange(ref _disposedValue, 1, 0))
         {  // This object has already been disposed.
            return;
         }

         // Disposing each request is expected to end its background task, whose cleanup step still
         // runs with an uncancellable token and removes the entry itself.
         foreach (DatatypeStateChangeRequest request in _changeRequests.Values)
         {
            request.Dispose();
         }
      }

      /// <summary>
      /// Creates a new <see cref="Torritix.TechHub.Common.DatatypeStateChangeRequest"/> to return to clients.
      /// </summary>
      /// <param name="request">The legacy datatype state change request.</param>
      /// <returns>A new <see cref="Torritix.TechHub.Common.DatatypeStateChangeRequest"/>.</returns>
      internal static Torritix.TechHub.Common.DatatypeStateChangeRequest GetDatatypeStateChangeRequest(DatatypeStateChangeRequest request)
      {
         // This converts the internal request into the public common type returned to clients;
         // OriginalState is null if an administrator has overridden the request.
         return (new Torritix.TechHub.Common.DatatypeStateChangeRequest(request.ClientAppId, request.DatatypeId, request.Duration, request.RequestId, request.OriginalState));
      }
   }
}
