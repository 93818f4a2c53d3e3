using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// Allows the tracking if a DatatypeStateChangeRequest from the time it is received from
/// DTS to the forcing of an active state change.
/// </summary>
internal class DatatypeStateChangeRequest : IDisposable
{
    /// <summary>
    /// Creates a instance to track the detail about the DataStateChangeRequest.
    /// </summary>
    /// <param name="appId">Application ID that made the change request.</param>
    /// <param name="datatypeStateChangeRequestId">The id of this detail request (initial request id).</param>
    /// <param name="datatypeId">The identifier of the datatype whose state is being changed.</param>
    /// <param name="originalState">The previous state of the datatype. Used to determine if a state change is required.</param>
    /// <param name="duration">The requested duration associated with the DataStateChangeRequest.</param>
    public DatatypeStateChangeRequest(
                                ClientAppId appId,
                                DatatypeStateChangeRequestId datatypeStateChangeRequestId,
                                DatatypeId datatypeId,
                                DatatypeState? originalState,
                                TimeSpan duration)
    {
        ClientAppId = appId;
        RequestId = datatypeStateChangeRequestId;
        DatatypeId = datatypeId;
        OriginalState = originalState;
        Duration = duration;

        // Owned by this request and released in Dispose; the token is handed out through
        // CancellationToken.
        _cancellationTokenSource = new(); // So a request can be cancelled.
    }

    internal ClientAppId ClientAppId { get; }
    internal DatatypeStateChangeRequestId RequestId { get; }
    internal DatatypeId DatatypeId { get; } 
    /// <summary>
    /// Settable so the state observed before the change can be recorded after construction; null
    /// means no prior state is known.
    /// </summary>
    internal DatatypeState? OriginalState { get; set; }
    internal TimeSpan Duration { get; }

    internal CancellationToken CancellationToken => _cancellationTokenSource.Token;


    /// <summary>
    /// Signals every holder of CancellationToken; calling this after Dispose throws
    /// ObjectDisposedException from the source.
    /// </summary>
    internal async Task CancelAsync()
    {
        await _cancellationTokenSource.CancelAsync().ConfigureAwait(false);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"ClientAppId={ClientAppId} RequestId={RequestId} DatatypeId={DatatypeId} OriginalState={(OriginalState.HasValue ? OriginalState.ToString() : "null" )} Duration={Duration} IsCancellationRequested={_cancellationTokenSource.IsCancellationRequested}";
    }

    #region IDisposable

    readonly CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Set atomically to 1 on the first Dispose, so repeated or concurrent calls dispose the token
    /// source only once.
    /// </summary>
    private volatile int _disposedValue = 0;

    public void Dispose()
    {
        if(Interlocked.CompareExchange(ref _disposedValue, 1, 0) == 0)
        {
            _cancellationTokenSource.Dispose();
        }
    }
    #endregion
}
