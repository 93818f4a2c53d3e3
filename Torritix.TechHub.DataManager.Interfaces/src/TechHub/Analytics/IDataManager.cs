using Torritix.DTM.Workflow;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.TechHub.Analytics
{
    /// <summary>
    /// A <see cref="IInitializationNotificationSupport"/> that manages handling data related to analytics.
    /// </summary>
    /// <inheritdoc cref="IDataManagement"/>
    /// <inheritdoc cref="IRegistrationSupport"/>
    /// <inheritdoc cref="IInitializationNotificationSupport"/>
    /// <inheritdoc cref="IStreamingSupport"/>
    /// <inheritdoc cref="IDatatypeStatePersistence"/>
    /// <inheritdoc cref="IConfigurationProfilePersistence"/>
    public interface IDataManager : IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement, IDatatypeStatePersistence, IConfigurationProfilePersistence
    {
        #region Analysis Data

        /// <summary>
        /// Saves list of <see cref="IAnalysisDatatypeItem"/> into the database.
        /// </summary>
        /// <param name="datatypeId">DatatypeId corresponding to the analysis items.</param>
        /// <param name="items">List of <see cref="IAnalysisDatatypeItem"/> to save.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns><see cref="Task"/>.</returns>
        Task SaveAnalysisDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> items, CancellationToken cancellationToken);

        /// <summary>
        /// Adds CollectionIds to an analysis Id.  This composes this CollectionId into a list under the analysis Id.
        /// </summary>
        /// <param name="analysisId">AnalysisId.</param>
        /// <param name="rowIds">List of row ids to add to analysis Id.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Number of new analysis relationships added.</returns>
        Task<int> AddCollectionAnalysisIdsAsync(AnalysisId analysisId, IEnumerable<long> rowIds, CancellationToken ct);

        /// <summary>
        /// Update analysis with ClientAppId.
        /// </summary>
        /// <param name="items">List of analysis item and application Ids.</param>
        /// <param name="ct">Cancellation token.</param>
        Task UpdateAnalysisWithClientAppIdAsync(IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> items, CancellationToken ct);

        /// <summary>
        /// Retrieves <see cref="IAnalysisDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="from">Collection from time.</param>
        /// <param name="to">Collection to time.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of row id and <see cref="IAnalysisDatatypeItem"/>.</returns>
        IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)> RetrieveSavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);

        /// <summary>
        /// Load analysis data.
        /// </summary>
        /// <param name="datatypeId">Datatype Id.</param>
        /// <param name="fromTime">From Time.</param>
        /// <param name="toTime">To Time or one day from start date.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        IAsyncEnumerable<IAnalysisDatatypeItem> LoadDailyAnalysisDataAsync(DatatypeId datatypeId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves <see cref="IAnalysisDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="clientAppId">Client application Id.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="fromTime">From Time.</param>
        /// <param name="toTime">To time.</param>
        /// <param name="ct"><see cref="CancellationToken"/>.</param>
        /// <returns><see cref="IAnalysisDatatypeItem"/>s retrieved from database.</returns>
        IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);

        /// <summary>
        /// Retrieves list of row ids associated with analysis data for the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="items">List of <see cref="IAnalysisDatatypeItem"/>.</param>
        /// <param name="ct"><see cref="CancellationToken"/>.</param>
        /// <returns><see cref="IAnalysisDatatypeItem"/>s row ios retrieved from database.</returns>
        IAsyncEnumerable<long> RetrieveAnalysisDataIdsAsync(DatatypeId datatypeId, IEnumerable<IAnalysisDatatypeItem> items, CancellationToken ct);

        #endregion Analysis Data

        #region Alert Data

        /// <summary>
        /// Saves List of <see cref="IAlertDatatypeItem"/> into Database.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="items">List of <see cref="IAlertDatatypeItem"/> and corresponding <see cref="IAlertParameters"/>.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns><see cref="Task"/>.</returns>
        Task SaveAlertDatatypeAsync(DatatypeId datatypeId, IEnumerable<(ItemAndAppIds<IAlertDatatypeItem> item, IAlertParameters parameters)> items, CancellationToken ct);

        /// <summary>
        /// Adds relationship from alertId to the provided Analysis and Collection Ids.
        /// </summary>
        /// <param name="alertId">AlertId.</param>
        /// <param name="rowIds">Analysis and Collection Ids.</param>
        /// <param name="ct"><see cref="CancellationToken"/>.</param>
        /// <returns>Number of new relationships inserted.</returns>
        Task<int> AddCollectionAndAnalysisAlertIdsAsync(AlertId alertId, IEnumerable<(string type, long rowId)> rowIds, CancellationToken ct);

        /// <summary>
        /// Saves a <see cref="CustomAlertRequestData"/> into the database.
        /// </summary>
        /// <param name="customAlertRequest">CustomAlertRequest.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task SaveCustomAlertRequestAsync(CustomAlertRequestData customAlertRequest, CancellationToken ct);

        /// <summary>
        /// Saves a <see cref="AlertSubscription"/> into the database.
        /// </summary>
        /// <param name="clientAppId">ClientAppId.</param>
        /// <param name="request">AlertSubscription.</param>
        /// <param name="cancellationToken">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task SaveAlertSubscriptionRequestAsync(ClientAppId clientAppId, AlertSubscription request, CancellationToken cancellationToken);

        /// <summary>
        /// Removes an alert subscription request.
        /// </summary>
        /// <param name="clientAppId">Client application creating the request.</param>
        /// <param name="datatypeId">Datatype Id specified by the request.</param>
        /// <param name="itemId">Item Id specified by the request.</param>
        /// <param name="parameters">Alert parameters specified by the request.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task RemoveAlertSubscriptionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IAlertParameters parameters, CancellationToken ct);

        /// <summary>
        /// Remove a CustomAlertRequest from the database.
        /// </summary>
        /// <param name="requestId">RequestId.</param>
        /// <param name="ct">CancellationToken.</param>
        Task RemoveCustomAlertRequestAsync(CustomAlertRequestId requestId, CancellationToken ct);

        /// <summary>
        /// Retrieves a list of <see cref="CustomAlertRequestData"/> from the database satisfying the given criteria.
        /// </summary>
        /// <remarks>Empty values for parameters are considered match of any field.  ie: datatype X, item, null, client null returns all custom alerts for datatype X.</remarks>
        /// <param name="clientAppId">ClientAppId.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.  Provide DatatypeId.Empty and ItemId.Empty to target alerts with no item id.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Based on given criteria, a list of <see cref="CustomAlertRequestData"/>.</returns>
        IAsyncEnumerable<CustomAlertRequestData> RetrieveCustomAlertRequestsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct);

        /// <summary>
        /// Retrieves all alert subscription requests.
        /// </summary>
        /// <param name="clientAppId">Client Comm Application Id.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>A list of alert subscription requests.</returns>
        IAsyncEnumerable<AlertSubscription> RetrieveAlertSubscriptionRequestsForClientAsync(ClientAppId clientAppId, CancellationToken ct);

        /// <summary>
        /// Loads a list of <see cref="CustomAlertRequestData"/> from the database.
        /// </summary>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>List of <see cref="CustomAlertRequestData"/>.</returns>
        Task<IEnumerable<CustomAlertRequestData>> LoadCustomAlertRequestsAsync(CancellationToken ct);

        /// <summary>
        /// Update alerts with ClientAppId.
        /// </summary>
        /// <param name="items">List of alert item and application Ids.</param>
        /// <param name="ct">Cancellation token.</param>
        Task UpdateAlertsWithClientAppIdAsync(IEnumerable<ItemAndAppIds<IAlertDatatypeItem>> items, CancellationToken ct);

        /// <summary>
        /// Retrieves <see cref="IAlertDatatypeItem"/> with any associated marker values associated with the given parameters.
        /// </summary>
        /// <param name="clientAppId">Client Application Id.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="fromTime">From Time.</param>
        /// <param name="toTime">To time.</param>
        /// <param name="ct"><see cref="CancellationToken"/>.</param>
        /// <returns><see cref="IAlertDatatypeItem"/>s retrieved from database.</returns>
        IAsyncEnumerable<(IAlertDatatypeItem item, string? markerValue)> RetrieveSavedAlertDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);

        /// <summary>
        /// Retrieves <see cref="IAlertDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="from">Collection from time.</param>
        /// <param name="to">Collection to time.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of row id, <see cref="IAlertDatatypeItem"/>, and the marker value, if any.</returns>
        IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string? markerValue)> RetrieveSavedAlertDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);

        /// <summary>
        ///  Load Daily Alert Data.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="fromTime">From time.</param>
        /// <param name="toTime">To time.</param>
        /// <param name="ct">CancellationToken.</param>
        IAsyncEnumerable<(IAlertDatatypeItem, string?)> LoadDailyAlertDataAsync(DatatypeId datatypeId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);

        #region TimeRange Based

        /// <summary>
        /// Retrieves <see cref="IAnalysisDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="clientAppId">Client application Id.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange to load.</param>
        /// <param name="ct"><see cref="CancellationToken"/>.</param>
        /// <returns><see cref="IAnalysisDatatypeItem"/>s retrieved from database.</returns>
        IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken ct);

        /// <summary>
        /// Retrieves <see cref="IAnalysisDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="clientAppId">Client application Id.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange to load.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of daily <see cref="IAnalysisDatatypeItem"/> data retrieved from database.</returns>
        IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveDailySavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves <see cref="IAnalysisDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of row id and <see cref="IAnalysisDatatypeItem"/>.</returns>
        IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)> RetrieveSavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves daily <see cref="IAnalysisDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of row id and <see cref="IAnalysisDatatypeItem"/>.</returns>
        IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)> RetrieveDailySavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves <see cref="IAlertDatatypeItem"/> with any associated marker values associated with the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange.</param>
        /// <param name="token"><see cref="CancellationToken"/>.</param>
        /// <returns>List of row id, <see cref="IAlertDatatypeItem"/>, and the marker value, if any.</returns>
        IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string? markerValue)> RetrieveDailySavedAlertDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken token);

        /// <summary>
        /// Retrieves <see cref="IAlertDatatypeItem"/> with any associated marker values associated with the given parameters.
        /// </summary>
        /// <param name="clientAppId">Client comm application Id.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange to load.</param>
        /// <param name="ct"><see cref="CancellationToken"/>.</param>
        /// <returns><see cref="IAlertDatatypeItem"/>s retrieved from database.</returns>
        IAsyncEnumerable<(IAlertDatatypeItem item, string? markerValue)> RetrieveSavedAlertDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken ct);

        /// <summary>
        /// Retrieves <see cref="IAlertDatatypeItem"/> associated with the given parameters.
        /// </summary>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of row id, <see cref="IAlertDatatypeItem"/>, and the marker value, if any.</returns>
        IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string? markerValue)> RetrieveSavedAlertDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        #endregion TimeRange Based

        #endregion Alert Data

        #region General Analytics

        /// <summary>
        /// Retrieve all datatype and <see cref="IAnalysisDatatypeItem"/> identified by the given row ids.
        /// </summary>
        /// <param name="rowIds">List of <see cref="IAnalysisDatatypeItem"/> row ids to retrieve.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of Datatype and <see cref="IAnalysisDatatypeItem"/> pair with given row ids.</returns>
        IAsyncEnumerable<(DatatypeId datatypeId, IAnalysisDatatypeItem item)> RetrieveSavedAnalysisDataAsync(IEnumerable<long> rowIds, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all analysis data row ids.
        /// </summary>
        /// <param name="clientAppId">ClientAppId.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange</param>
        /// <param name="retrievalOption">TelemetryAnalyticsRetrievalOption.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of RowIds.</returns>
        Task<List<long>> RetrieveAnalysisDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieve all datatype and <see cref="IAlertDatatypeItem"/> identified by the given row ids.
        /// </summary>
        /// <param name="rowIds">List of <see cref="IAlertDatatypeItem"/> row ids to retrieve.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of Datatype and <see cref="IAlertDatatypeItem"/> pair with given row ids.</returns>
        IAsyncEnumerable<(DatatypeId datatypeId, IAlertDatatypeItem item)> RetrieveSavedAlertDataAsync(IEnumerable<long> rowIds, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves all alert data row ids.
        /// </summary>
        /// <param name="clientAppId">ClientAppId.</param>
        /// <param name="datatypeId">DatatypeId.</param>
        /// <param name="itemId">ItemId.</param>
        /// <param name="range">TimeRange</param>
        /// <param name="retrievalOption">TelemetryAnalyticsRetrievalOption.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
        /// <returns>List of RowIds.</returns>
        Task<List<long>> RetrieveAlertDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken);

        #endregion General Analytics
    }
}
