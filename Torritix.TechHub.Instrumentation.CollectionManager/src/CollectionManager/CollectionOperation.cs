using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

partial class CollectionManager
{
    /// <summary>
    ///     This is a lifetime management that contains all the logic to keep a collection request and mantain
    ///     its state
    /// </summary>
    private sealed partial class CollectionOperation : DebugExProperty, IDisposable
    {
        // used to cancel the task work done by this operation
        private CancellationTokenSource _tokenSource;

        // more than one collection operation can be running while we wait
        private readonly List<Task> _fulfillmentOperations;

        // the collection operation is a task as well
        private Task _requestFulfillment;

        /// <summary>
        /// Used by this operation for its own log output.
        /// </summary>
        private readonly IDtpLog _log;

        /// <summary>
        /// The request whose collection this operation runs; the scheduler matches operations to
        /// clients through Request.ClientAppId.
        /// </summary>
        public readonly CollectionRequest Request;

        #region IDisposable

        /// <summary>
        /// Marks that Dispose has run, so repeated calls can be recognised.
        /// </summary>
        private bool _disposed;

        #endregion

        /// <summary>
        /// Fixed when the instance is created; there is no setter.
        /// </summary>
        public string Header { get; }

        /// <summary>
        /// True if _requestFulfillment IsFaulted
        /// </summary>
        public bool IsFaulted => _requestFulfillment.IsFaulted;

        /// <summary>
        /// True if _requestFulfillment IsCanceled
        /// </summary>
        public bool IsCanceled => _requestFulfillment.IsCanceled;
    }
}
