using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    ///     A core-core interface that supports the "subscription-push" model wherein a client supplies an IObserver
    /// that the core should notify when data is available.
    /// </summary>
    public interface IStreamingSupport 
    {
        /// <summary>
        /// Invoked by a subscriber core, is expected to immediately return.
        /// Subscriber core will subscribe to this data type change with this producer core.
        /// <br></br>
        /// VERY IMPORTANT: this call must return promptly. The CoreLinkProvider impl will need
        /// to subscribe to its IDataProducer. The client core subscribing here will need to have previously subscribed
        /// with the *server* side
        /// </summary>
        /// <param name="clientAppId"></param>
        /// <param name="datatypeId"></param>
        /// <param name="itemId"></param>
        /// <param name="observer"></param>
        /// <param name="cancellationToken"></param>
        Task<IMarshalableDisposable> SubscribeToDatatypeAsync(
            ClientAppId clientAppId,
            DatatypeId datatypeId,
            ItemId itemId,
            IObserver<DatatypeStreamingArg> observer,
            CancellationToken cancellationToken);
    }
}
