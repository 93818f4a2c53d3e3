using System.Collections.Concurrent;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.CollectionManager
{
    internal partial class EventBasedDatatypeStateManager
    {
        /// <summary>
        /// On-demand requests in progress per dormant datatype.
        /// </summary>
        private readonly ConcurrentDictionary<DatatypeId, int> _onDemandRequests = new();

        /// <summary>
        /// A dormant datatype's collector is activated by the first on-demand request that starts
        /// (<paramref name="completed"/> false) and deactivated when the last one completes; other
        /// states are left as they are. The caller holds the datatype's reader lock, so the state it read
        /// stays in force meanwhile.
        /// </summary>
        /// <param name="readerLock">Reader lock of the datatype, held by the caller.</param>
        /// <param name="state">State of the datatype, read under the lock.</param>
        /// <param name="request">On-demand request.</param>
        /// <param name="completed">True once the request has been fulfilled or has failed.</param>
        internal async Task CheckDatatypeStateChangeAsync(
            IReaderWriterDisposable readerLock,
            DatatypeState state,
            CollectionManager.CollectionRequest request,
            bool completed = false)
        {
            if (state != DatatypeState.Dormant)
            {
                return;
            }

            int count = _onDemandRequests.AddOrUpdate(request.DatatypeId,
                                                      completed ? 0 : 1,
                                                      (_, current) => Math.Max(0, current + (completed ? -1 : 1)));

            if (!completed && count == 1)
            {
                _log.Info($"Activating the dormant {request.DatatypeMetadata.Name} datatype for the {request.ClientAppId} on-demand request");
                await request.Collector.OnActivateAsync(request.DatatypeId, CancellationToken.None).ConfigureAwait(false);
            }
            else if (completed && count == 0)
            {
                _log.Info($"Deactivating the dormant {request.DatatypeMetadata.Name} datatype after the {request.ClientAppId} on-demand request");
                await request.Collector.OnDeactivateAsync(request.DatatypeId, CancellationToken.None).ConfigureAwait(false);
            }
        }
    }
}
