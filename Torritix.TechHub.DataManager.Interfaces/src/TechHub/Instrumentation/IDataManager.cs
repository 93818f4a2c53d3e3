using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.TechHub.Instrumentation;

/// <summary>
/// A <see cref="IInitializationNotificationSupport"/> that manages handling data related to instrumentation.
/// </summary>
/// <inheritdoc cref="IDataManagement"/>
/// <inheritdoc cref="IRegistrationSupport"/>
/// <inheritdoc cref="IInitializationNotificationSupport"/>
/// <inheritdoc cref="IStreamingSupport"/>
/// <inheritdoc cref="IDatatypeStatePersistence"/>
/// <inheritdoc cref="IConfigurationProfilePersistence"/>
public interface IDataManager : IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement, IDatatypeStatePersistence, IConfigurationProfilePersistence
{
    /// <summary>
    /// Saves the given <see cref="ICollectionDatatypeItem"/> to the database.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="items"><see cref="ICollectionDatatypeItem"/>s.</param>
    /// <param name="reason"><see cref="CollectionReason"/></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>The row id of the item saved.</returns>
    Task<IEnumerable<long>> SaveCollectionDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> items, CollectionReason reason, CancellationToken cancellationToken);

    /// <summary>
    /// Update collection with ClientAppId.
    /// </summary>
    /// <param name="items">List of collection item and application Ids.</param>
    /// <param name="ct">Cancellation token.</param>
    Task UpdateCollectionWithClientAppIdAsync(IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> items, CancellationToken ct);

    /// <summary>
    /// Update collections with row Id and ClientAppId.
    /// </summary>
    /// <param name="items">List of row Id and client app Ids.</param>
    /// <param name="ct">Cancellation token.</param>
    Task UpdateCollectionWithClientAppIdAsync(IEnumerable<(long rowId, IEnumerable<ClientAppId> clientAppIds)> items, CancellationToken ct);

    /// <summary>
    /// Loads all <see cref="CollectionRequestData"/> from the database.
    /// </summary>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>List of <see cref="CollectionRequestData"/>.</returns>
    IAsyncEnumerable<CollectionRequestData> LoadCollectionRequestsAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Saves the given <see cref="CollectionRequestData"/> to the database.
    /// </summary>
    /// <param name="request">Request.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>Task.</returns>
    Task SaveCollectionRequestAsync(CollectionRequestData request, CancellationToken cancellationToken);

    /// <summary>
    /// Remove <see cref="CollectionRequestData"/> from the database.
    /// </summary>
    /// <param name="datatypeId">Datatype Id.</param>
    /// <param name="ClientAppId">Client Application Id.</param>
    /// <param name="itemId">Item Id.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    Task RemoveCollectionRequestsAsync(DatatypeId datatypeId, ClientAppId ClientAppId, ItemId itemId, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieve <see cref="CollectionRequestData"/> from the database.
    /// </summary>
    /// <param name="clientAppId">Client application Id.</param>
    /// <param name="datatypeId">Datatype Id.</param>
    /// <param name="itemId">Item Id.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    IAsyncEnumerable<CollectionRequestData> RetrieveCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieve <see cref="ICollectionDatatypeItem"/> associated with the given parameters.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="itemId">ItemId.</param>
    /// <param name="from">Collection from time.</param>
    /// <param name="to">Collection to time.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="ICollectionDatatypeItem"/>s retrieved from database.</returns>
    IAsyncEnumerable<ICollectionDatatypeItem?> RetrieveSavedCollectionDataAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieve <see cref="ICollectionDatatypeItem"/> associated with the given parameters.
    /// </summary>
    /// <param name="clientAppId">Client Application Id.</param>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="itemId">ItemId.</param>
    /// <param name="from">Collection from time.</param>
    /// <param name="to">Collection to time.</param>
    /// <param name="ct"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="ICollectionDatatypeItem"/>s retrieved from database.</returns>
    IAsyncEnumerable<ICollectionDatatypeItem?> RetrieveSavedCollectionDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken ct);

    /// <summary>
    /// Retrieves list of row ids associated with collection data for the given parameters.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="items">List of <see cref="ICollectionDatatypeItem"/>.</param>
    /// <param name="ct"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="ICollectionDatatypeItem"/>s row ios retrieved from database.</returns>
    IAsyncEnumerable<long> RetrieveCollectionDataIdsAsync(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem> items, CancellationToken ct);

    /// <summary>
    /// Retrieves <see cref="ICollectionDatatypeItem"/> associated with the given parameters.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="itemId">ItemId.</param>
    /// <param name="from">Collection from time.</param>
    /// <param name="to">Collection to time.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>List of row id and <see cref="ICollectionDatatypeItem"/>.</returns>
    IAsyncEnumerable<(long rowId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves <see cref="ICollectionDatatypeItem"/> associated with the given parameters.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="itemId">ItemId.</param>
    /// <param name="from">Collection from time.</param>
    /// <param name="to">Collection to time.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>List of ( row id paired with <see cref="ICollectionDatatypeItem"/> ).</returns>
    Task<IEnumerable<(long rowId, ICollectionDatatypeItem item)>> RetrieveSavedCollectionDataWithIdsInBulkAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves periodic <see cref="ICollectionDatatypeItem"/> associated with the given parameters.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="itemId">ItemId.</param>
    /// <param name="from">Collection from time.</param>
    /// <param name="to">Collection to time.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="ICollectionDatatypeItem"/> values retrieved from database.</returns>
    IAsyncEnumerable<ICollectionDatatypeItem?> RetrievePeriodicCollectionDataAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);

    #region TimeRange Based

    /// <summary>
    /// Retrieves all collection data row ids.
    /// </summary>
    /// <param name="clientAppId">ClientAppId.</param>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="itemId">ItemId.</param>
    /// <param name="timeRange">TimeRange.</param>
    /// <param name="retrievalOption">TelemetryInstrumentationRetrievalOption.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>List of RowIds.</returns>
    Task<List<long>> RetrieveSavedCollectionDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken);

    #endregion TimeRange Based

    /// <summary>
    /// Get smi action from the smi_action database.
    /// </summary>
    /// <param name="modelName">Model name.</param>
    /// <param name="biosVersion">Bios version.</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>SmiAction.</returns>
    ValueTask<SmiAction> GetSmiActionAsync(string modelName, string biosVersion, CancellationToken ct);

    /// <summary>
    /// Retrieve all datatype and <see cref="ICollectionDatatypeItem"/> identified by the given row ids.
    /// </summary>
    /// <param name="rowIds">List of <see cref="ICollectionDatatypeItem"/> row ids to retrieve.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>List of Datatype and <see cref="ICollectionDatatypeItem"/> pair with given row ids.</returns>
    IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataAsync(IEnumerable<long> rowIds, CancellationToken cancellationToken);
}
