using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.Interfaces;

/// <summary>
/// The interface that the collection manager plugin publishes: it collects the instrumentation
/// datatypes for the client request handlers and the other plugins, keeps the periodic collection
/// requests of the clients and the datatype states, and hands out the collectors' metadata.
/// </summary>
public interface ICollectionManager : IInitializationNotificationSupport, IMetadataAggregator<ICollectionDatatypeMetadata>, IAdHocCollectionManager
{
    /// <summary>
    /// Raised when the state of a datatype changes.
    /// </summary>
    event EventHandler<DatatypeStateChangedEventArgs> DatatypeStateChanged;

    /// <summary>
    /// Collects the datatype items, from the cache when they are younger than <paramref name="maximumAge"/>.
    /// </summary>
    Task<List<ICollectionDatatypeItem>> CollectDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeSpan maximumAge, CancellationToken cancellationToken);

    /// <summary>
    /// Collects the datatype items with the datatype's default cache age.
    /// </summary>
    Task<List<ICollectionDatatypeItem>> CollectDatatypeUsingDefaultAgeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct);

    /// <summary>
    /// Collects the datatype items afresh, with the ids of the collection history rows that hold them.
    /// </summary>
    Task<List<(long RowId, ICollectionDatatypeItem DataItem)>> CollectDatatypeAndRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken);

    /// <summary>
    /// Registers a periodic collection request and stores it, so that it outlives a restart.
    /// </summary>
    Task<CollectionRequestId> RegisterCollectionRequestAsync(CollectionRequestData collectionRequest, CancellationToken cancellationToken);

    /// <summary>
    /// Registers a periodic collection request without storing it.
    /// </summary>
    Task<CollectionRequestId> SubmitCollectionRequestAsync(CollectionRequestData collectionRequest, CancellationToken cancellationToken);

    /// <summary>
    /// Cancels the periodic collection requests of the client for the datatype and item.
    /// </summary>
    Task CancelClientRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken);

    /// <summary>
    /// Cancels every collection request of the client.
    /// </summary>
    Task CancelAllClientRequestsAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

    /// <summary>
    /// Removes the collection requests that the configuration profile made for the datatypes.
    /// </summary>
    Task RemoveProfileRequestsAsync(IEnumerable<DatatypeId> datatypeIds, ProfileId profileId, CancellationToken cancellationToken);

    /// <summary>
    /// Sets the state of the datatype.
    /// </summary>
    Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, CancellationToken cancellationToken);

    /// <summary>
    /// Enables the event-based datatype for the client for the duration; returns the id that undoes it.
    /// </summary>
    Task<DatatypeStateChangeRequestId> EnableEventBasedDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken);

    /// <summary>
    /// Undoes the datatype state change request of the client.
    /// </summary>
    Task UndoDatatypeStateRequestAsync(ClientAppId clientAppId, DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken);
}
