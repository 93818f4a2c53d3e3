using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.CollectionManager
{
    /// <summary>
    /// Encapsulates a datatype state change request details.
    /// </summary>
    internal class Request
        :
            IDisposable
    {
        /// <summary>
        /// One source per request. It is cancelled by an undo or by a disabling role, and disposed
        /// by the clean-up or by the manager's Dispose.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;

        public Request(
            DatatypeStateChangeRequestId datatypeStateChangeRequestId,
            DatatypeId datatypeId,
            DatatypeState? originalState,
            TimeSpan duration)
        {
            RequestId = datatypeStateChangeRequestId;
            DatatypeId = datatypeId;
            Duration = duration;
            _cancellationTokenSource = new CancellationTokenSource();
            // Null means no restore. The property is settable so a non-Internal role can drop the
            // state while the request is still running.
            OriginalState = originalState;
        }

        /// <summary>
        /// Datatype State Change Request Id.
        /// </summary>
        internal DatatypeStateChangeRequestId RequestId { get; }

        /// <summary>
        /// Datatype whose state is changed.
        /// </summary>
        internal DatatypeId DatatypeId { get; }

        /// <summary>
        /// The State to restore the datatype.
        /// Null means don't undo the datatype state change
        /// </summary>
        internal DatatypeState? OriginalState { get; set; }

        /// <summary>
        /// Duration to be enabled.
        /// </summary>
        internal TimeSpan Duration { get; }

        /// <summary>
        /// Datatype state change request cancellation token.
        /// </summary>
        internal CancellationToken CancellationToken => _cancellationTokenSource.Token;

        internal async Task CancelAsync()
        {
            await _cancellationTokenSource.CancelAsync().ConfigureAwait(false);
        }

        public override string ToString()
        {
            return $"RequestId={RequestId} DatatypeId={DatatypeId} OriginalState={(OriginalState.HasValue ? OriginalState.ToString() : "null")} Duration={Duration} IsCancellationRequested={_cancellationTokenSource.IsCancellationRequested}";
        }

        /// <summary>
        /// This is an int rather than a bool for Interlocked.CompareExchange. Both the clean-up and
        /// the manager may dispose the same request, so a second call does nothing.
        /// </summary>
        private volatile int _disposedValue;
        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            if (Interlocked.CompareExchange(ref _disposedValue, 1, 0) == 0)
            {
                _cancellationTokenSource.Dispose();
            }
        }
    }
}
