using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler
{
    /// <summary>
    ///     Provides an option to support streaming of data to a client application from the core.
    /// </summary>
    public interface IDataStreaming
    {
        /// <summary>
        /// Do not use IDataStreaming as it exists only for legacy support purpose, to support DTP 1.3.
        /// The IStreamingSupport interface MUST now be used.
        /// </summary>
        public const string DataStreamingInterfaceIsObsolete =
            "Do not use IDataStreaming as it exists only for legacy support purpose, to support DTP 1.3. " +
            "The IStreamingSupport interface MUST now be used.";

        /// <summary>
        ///     Event fired by a core when it wants to stream data to one or more of the client applications.
        /// </summary>
        [Obsolete(DataStreamingInterfaceIsObsolete)]
        public event EventHandler<DatatypeStreamingArg> DatatypeStreamingEvent
        {
            // The empty accessors are default interface members, so implementers need not provide
            // them; subscribing or unsubscribing stores no handler, so this event never fires
            // through them.
            add { } // NOSONAR
            remove { } // NOSONAR
        }

        /// <summary>
        ///     Indicates to the core that streaming for the specified datatype has been subscribed to.
        ///     If the subscription results in the datapipe initiating, then the core will return  with HTTP 202:ACCEPTED code.
        ///     Once the datapipe is initiated the core will call the Datatype callback when there is an update available.
        /// </summary>
        /// <param name="ClientAppId"></param>
        /// <param name="datatypeId"></param>
        /// <param name="itemId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Task encompassing the asynchronous operation</returns>
        [Obsolete(DataStreamingInterfaceIsObsolete)]
        public Task SubscribeToDatatypeAsync(ClientAppId ClientAppId, DatatypeId datatypeId,
            ItemId itemId, CancellationToken cancellationToken)
        {
            // Default implementation: any implementer that does not override this faults with the
            // obsolete message, so callers must not rely on it.
            throw new NotImplementedException(DataStreamingInterfaceIsObsolete);
        }

        /// <summary>
        ///     Indicates to the core that streaming for the specified datatype has been canceled.
        ///     If there are no more subscribers to the specific datatype then the core can shut down the datapipe.
        /// </summary>
        /// <param name="ClientAppId"></param>
        /// <param name="datatypeId"></param>
        /// <param name="itemId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [Obsolete(DataStreamingInterfaceIsObsolete)]
        public Task UnsubscribeFromDatatypeAsync(ClientAppId ClientAppId, DatatypeId datatypeId,
            ItemId itemId, CancellationToken cancellationToken)
        {
            // Same as subscribe: without an override this throws rather than silently succeeding.
            throw new NotImplementedException(DataStreamingInterfaceIsObsolete);
        }
    }
}
