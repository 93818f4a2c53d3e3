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
    public interface IStreamingSupportInternal
    {
        /// <summary>
        /// Raised by the producer core for updates on datatypes subscribed through the internal
        /// methods below.
        /// </summary>
        event EventHandler<DatatypeStreamingArg> InternalDatatypeStreamingEvent;

        /// <summary>
        /// Invoked by a subscriber core, is expected to immediately return.
        /// Subscriber core will subscribe to this data type change with this producer core.
        /// </summary>
        Task InternalSubscribeToDatatypeAsync(
            DatatypeId datatypeId,
            ItemId itemId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Should be paired with each InternalSubscribeToDatatypeAsync call using the same datatype
        /// and item identifiers.
        /// </summary>
        Task InternalUnsubscribeFromDatatypeAsync(
            DatatypeId datatypeId,
            ItemId itemId,
            CancellationToken cancellationToken);
    }
}
