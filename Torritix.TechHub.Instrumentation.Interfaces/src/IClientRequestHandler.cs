using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation.SoftwareTelemetry;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Metadata;
using Google.Protobuf;

namespace Torritix.TechHub.Instrumentation;

/// <summary>
/// Contract that client applications use to request device telemetry: immediate or scheduled
/// collection, event-driven collection, stored history and saved row ids, and custom software
/// telemetry through the inherited ICustomSoftwareTelemetryHandler. Members stream results as
/// IAsyncEnumerable, so nothing is produced until the caller enumerates, and the cancellation token
/// is honoured per item rather than once up front.
/// </summary>
public interface IClientRequestHandler : IAgentPlugin, IAppRegistration, IStreamingSupport, IDataStreaming,
    IInitializationNotificationSupport, IDatatypeRestrictions, ISecureFileStoreClient, IMetadataAggregator<ICollectionDatatypeMetadata>, ICustomSoftwareTelemetryHandler
{
    /// <summary>
    /// Collects the data for the specified datatype. If the data is available in the cache within the specified
    /// max acceptable age, the returned data will be from the cache, otherwise it will be a fresh request. Either way,
    /// the data will be stored in the collection_history table of the local database.
    /// </summary>
    /// <param name="clientAppId">The client application id of the collection request.</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="itemId">The id of the item to be collected.</param>
    /// <param name="maximumAge">
    /// The maximum acceptable age of the datatype item in the cache. If the item is
    /// expected to come from the cache, the item must be less than <paramref name="maximumAge"/> old.
    /// If the item is older, a fresh collection request will be made. Regardless, the latest value will be stored
    /// in the collection_history table of the local database.
    /// </param>
    /// <param name="ct">Standard cancellation token parameter.</param>
    /// <returns>
    /// An asynchronous enumerator of collection datatype items.
    /// </returns>
    IAsyncEnumerable<ICollectionDatatypeItem> CollectDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeSpan maximumAge, CancellationToken ct);
    
    /// <summary>
    /// Collects the data for the specified datatype with the default max acceptable age. If the data is available in
    /// the cache within the specified max acceptable age, the returned data will be from the cache, otherwise it will
    /// be a fresh request. Either way, the data will be stored in the collection_history table of the local database.
    /// </summary>
    /// <param name="clientAppId">The client application id of the collection request.</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="itemId">The id of the item to be collected.</param>
    /// <param name="ct">Standard cancellation token parameter.</param>
    /// <returns>
    /// An asynchronous enumerator of collection datatype items.
    /// </returns>
    IAsyncEnumerable<ICollectionDatatypeItem> CollectDatatypeUsingDefaultAgeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct);


    /// <summary>
    /// Starts periodic collection of one datatype item at the given collection interval, for as
    /// long as the request duration lasts, and returns the id of the new request. An overload
    /// further down leaves out the interval, so a caller that passes two TimeSpan values gets this
    /// one and a caller that passes one gets the other. Keep the order interval, then duration,
    /// because swapping two TimeSpan arguments still compiles.
    /// </summary>
    Task<CollectionRequestId> StartPeriodicCollectionRequestAsync(ClientAppId clientAppId, 
        DatatypeId datatypeId,
        ItemId itemId,
        TimeSpan collectionInterval, 
        TimeSpan requestDuration,
        CancellationToken ct);


    /// <summary>
    /// Cancels periodic collection by client, datatype and item rather than by request id. To undo
    /// the request through the CollectionRequestId that the start call returned, use
    /// UndoDatatypeStateRequestAsync instead.
    /// </summary>
    Task CancelPeriodicCollectionRequestAsync(ClientAppId clientAppId, 
        DatatypeId datatypeId, 
        ItemId itemId,
        CancellationToken ct);

    /// <summary>
    /// Retrieves any active periodic collection requests for the client from the server.
    /// </summary>
    /// <param name="clientAppId">The client app id of the request.</param>
    /// <param name="datatypeId">The datatype id to filter the requested collections. This is optional, and if not specified,
    /// all active periodic requests for the client will be returned.</param>
    /// <param name="itemId">The item id to filter the requested collections. This is optional, and if not specified,
    /// all active periodic requests for the client will be returned.</param>
    /// <param name="ct">The standard cancellation token.</param>
    /// <returns>An asynchronous enumerator of CollectionRequestData objects that represent the active periodic collection requests.</returns>
    IAsyncEnumerable<CollectionRequestData> RetrievePeriodicCollectionRequestsAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, CancellationToken ct);
    
    /// <summary>
    /// Retrieves the collection history for the specific datatype and time range. Note that the returned data could
    /// be for multiple clients, but all the requested datatype as long as the datatype is enabled for the specified
    /// ranges.
    /// </summary>
    /// <param name="datatypeId">The id of the datatype to be retrieved.</param>
    /// <param name="itemId">The id of the item to be retrieved.</param>
    /// <param name="from">The start time of the range.</param>
    /// <param name="to">The end time of the range.</param>
    /// <param name="ct">Standard cancellation token parameter.</param>
    /// <returns>
    /// An asynchronous enumerator of collection datatype items.
    /// </returns>
    IAsyncEnumerable<ICollectionDatatypeItem> RetrieveCollectionDatatypeAsync(DatatypeId datatypeId, ItemId itemId,
        DateTimeOffset from, DateTimeOffset to, CancellationToken ct);

    /// <summary>
    /// Streams the collection metadata whose commodity matches the given type. The result is lazy,
    /// so no work is done until it is enumerated, and the cancellation token applies during
    /// enumeration.
    /// </summary>
    IAsyncEnumerable<ICollectionDatatypeMetadata> GetMetadataByCommodityAsync(CommodityType commodityType, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves the collection history for specific client, datatype and the given range. 
    /// </summary>
    /// <param name="clientAppId">Specifies the client to retrieve the collection history for.</param>
    /// <param name="datatypeId">The id of the datatype to be retrieved.</param>
    /// <param name="itemId">The id of the item to be retrieved.</param>
    /// <param name="fromTime">The start time of the range.</param>
    /// <param name="toTime">The end time of the range.</param>
    /// <param name="ct">Standard cancellation token parameter.</param>
    /// <returns>
    /// An asynchronous enumerator of collection datatype items.
    /// </returns>
    IAsyncEnumerable<ICollectionDatatypeItem> RetrieveClientDataAsync(ClientAppId clientAppId, 
        DatatypeId datatypeId, ItemId itemId, 
        DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);

    /// <summary>
    /// Retrieves the collection history for specific client, datatype and the specified date. This method
    /// uses the same API as <see cref="RetrieveCollectionDatatypeAsync"/>, but it starts at midnight of the
    /// specified date and ends at midnight of the following date.
    /// </summary>
    /// <param name="clientAppId">Specifies the client to retrieve the collection history for.</param>
    /// <param name="datatypeId">The id of the datatype to be retrieved.</param>
    /// <param name="itemId">The id of the item to be retrieved.</param>
    /// <param name="date">The date range of date to be retrieved.</param>
    /// <param name="ct">Standard cancellation token parameter.</param>
    /// <returns>
    /// An asynchronous enumerator of collection datatype items.
    /// </returns>
    IAsyncEnumerable<ICollectionDatatypeItem> RetrieveDailyClientDataAsync(ClientAppId clientAppId, DatatypeId datatypeId, 
        ItemId itemId, DateTimeOffset date, CancellationToken ct);

    /// <summary>
    /// Starts a periodic collection request for the specified datatype. The request will be sent to the server
    /// </summary>
    /// <param name="clientAppId">The client application id of the collection request.</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="itemId">The id of the item to be collected.</param>
    /// <param name="requestDuration">
    /// The duration of the request. This is the length of time that the request will be active. The value of this
    /// parameter cannot exceed the entry in the database for maximum request duration.
    /// </param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>
    /// A task that represents the asynchronous operation. The result of the task is the CollectionRequestId of the
    /// enabled telemetry.
    /// </returns>
    Task<CollectionRequestId> StartPeriodicCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        TimeSpan requestDuration, CancellationToken cancellationToken);

    /// <summary>
    /// Enables the collection of event-based data for the specified datatype. This means that client observances are 
    /// active. This means that observances in the EventObservances table are enabled, and thus data is collected in the observance's
    /// modules. It will also trigger a retrieval of the missing events - if any - from the client observance plugins.   
    /// </summary>
    /// <param name="clientAppId">The client application id of the collection request.</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="duration">
    /// The duration of the request. This is the length of time that the event observance collection of data events will be active. The
    /// value of this parameter cannot exceed the entry in the database for maximum request duration.
    /// </param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>
    /// A task that represents the asynchronous operation. The result of the task is the DatatypeStateChangeRequestId of the
    /// enabled telemetry.
    /// </returns>
    Task<DatatypeStateChangeRequestId> EnableEventBasedDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, TimeSpan duration,
        CancellationToken cancellationToken);

    /// <summary>
    /// This API will undo the request to enable the specified datatype. It can undo any of the three
    /// supported operations - enabling periodic collection, enabling event-based collection or enabling event-based data.
    /// The <paramref name="datatypeStateChangeRequestId"/> would have been the result from any one of the methods
    /// on the plugin interface used to make the datatype collectible, whether <see cref="StartPeriodicCollectionRequestAsync(ClientAppId,DatatypeId,ItemId,TimeSpan,CancellationToken)"/> 
    /// or <see cref="EnableEventBasedDatatypeAsync"/>. 
    /// </summary>
    /// <param name="clientAppId">The client application id of the collection request.</param>
    /// <param name="datatypeStateChangeRequestId">The id of the request to be deleted.</param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    Task UndoDatatypeStateRequestAsync(ClientAppId clientAppId, DatatypeStateChangeRequestId datatypeStateChangeRequestId,
        CancellationToken cancellationToken);

    /// <summary>
    /// This API will collect the data for the specified datatype and item id, and return the collected data along with
    /// the identification of the row in the collection_history table where the collected data is stored.
    /// </summary>
    /// <param name="clientAppId">The client application id of the collection request.</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="itemId">The item id to collect.</param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>A list of 2-tuple. The first item in the tuple is the numerical identification of the row in the
    /// collection_history table and the second is the collected datatype.</returns>
    Task<List<(long rowId, ICollectionDatatypeItem value)>> CollectDatatypeAndRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId,
        ItemId itemId, CancellationToken cancellationToken);

    /// <summary>
    /// This API will retrieve the identifications of the specified datatype and item id that has been saved to the
    /// collection_history table for the specified time range. It is possible that the client has collected the data
    /// more than once, hence the return value is a list. This method is typically used along with
    /// <see cref="CollectDatatypeAndRowIdsAsync"/>, which allows the Module to collect the datatype and then retrieve
    /// the identifications of the data rows so that it may keep a record of data collected.
    /// </summary>
    /// <param name="clientAppId">The client application id that will retrieve the data</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="itemId">The item id to collect.</param>
    /// <param name="timeRange">The time range</param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>The list of Ids corresponding to the collection history rows that have been saved.</returns>
    Task<List<long>> RetrieveCollectionDataRowIdsForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId,
        ItemId itemId, TimeRange timeRange, CancellationToken cancellationToken);    
    
    /// <summary>
    /// This API will retrieve the identifications of the specified datatype and item id that has been saved to the
    /// collection_history table for the specified time range. It is possible that the client has collected the data
    /// more than once, hence the return value is a list. This method is typically used along with
    /// <see cref="CollectDatatypeAndRowIdsAsync"/>, which allows the Module to collect the datatype and then retrieve
    /// the identifications of the data rows so that it may keep a record of data collected.
    /// </summary>
    /// <param name="clientAppId">The client application id that will retrieve the data</param>
    /// <param name="datatypeId">The id of the datatype to be collected.</param>
    /// <param name="itemId">The item id to collect.</param>
    /// <param name="timeRange">The time range</param>
    /// <param name="retrievalOption">The retrieval option to use for the Sql query used to retrieve the data</param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>The list of Ids corresponding to the collection history rows that have been saved.</returns>
    Task<List<long>> RetrieveCollectionDataRowIdsForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken);

    /// <summary>
    /// This API is used to retrieve the collection history data row IDs for the specified datatype and item id. It
    /// differs from the other similar API in that it does not specify the client application id. In this case, the
    /// search is more open ended, the time range only.
    /// </summary>
    /// <param name="clientAppId">The id of the client</param>
    /// <param name="datatypeId">The id of the datatype to be retrieved</param>
    /// <param name="itemId">The id of the item to be retrieved</param>
    /// <param name="timeRange">The time range</param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>The list of row ids corresponding for the specified arguments.</returns>
    Task<List<long>> RetrieveCollectionDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        TimeRange timeRange, CancellationToken cancellationToken);
    
    /// <summary>
    /// This API is used to retrieve the collection history data row IDs for the specified datatype and item id. It
    /// differs from the other similar API in that it does not specify the client application id. In this case, the
    /// search is more open ended, the time range only.
    /// </summary>
    /// <param name="clientAppId">The id of the client</param>
    /// <param name="datatypeId">The id of the datatype to be retrieved</param>
    /// <param name="itemId">The id of the item to be retrieved</param>
    /// <param name="timeRange">The time range</param>
    /// <param name="retrievalOption">The retrieval option to use for the Sql query used to retrieve the data</param>
    /// <param name="cancellationToken">Standard cancellation token parameter.</param>
    /// <returns>The list of row ids corresponding for the specified arguments.</returns>
    Task<List<long>> RetrieveCollectionDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken);


    /// <summary>
    /// Retrieves the collection history data for the specified row ids. The data is returned as an asynchronous enumerator.
    /// </summary>
    /// <param name="clientAppId">The id of the client application requesting the data.</param>
    /// <param name="rowIds">The ids of the rows to be retrieved</param>
    /// <param name="cancellationToken">Standard cancellation token argument.</param>
    /// <returns>Asynchronously enumerable collection of two tuple where the first entry is the datatype id of the data and second the ICollectionDatatypeItem representing the data.</returns>
    IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem data)> RetrieveSavedCollectionDataAsync(
        ClientAppId clientAppId, IEnumerable<long> rowIds, CancellationToken cancellationToken);
}
