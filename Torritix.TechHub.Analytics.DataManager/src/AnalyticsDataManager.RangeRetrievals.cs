using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;

// ReSharper disable AsyncConverter.AsyncAwaitMayBeElidedHighlighting

namespace Torritix.TechHub.Analytics.DataManager;

public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
    {
        /// <summary>
        /// Helper method to retrieve the Ids of Data Rows matching the parameters specified
        /// </summary>
        /// <returns>a List of unique IDs</returns>
        private async Task<List<long>> RetrieveDataRowIdsHelperAsync(ClientAppId? clientAppId, DatatypeId datatypeId, ItemId itemId, bool useAnalysisTables, IEnumerable<(IDbDataParameter DBParam, string Comparator)>? additionalQueryParameters, Torritix.DTM.Workflow.TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken ct)
        {
            var paramResultId = await CreateParameterAsync("Id", null, DbType.AnsiString, ct)
                .ConfigureAwait(false);
            var paramResultsRowId = await CreateParameterAsync(useAnalysisTables ? "AnalysisResultsRowId" : "AlertResultsRowId", null, DbType.AnsiString, ct).ConfigureAwait(false);
            // The join pairs the results table's Id column with the row-id column of the
            // requesting-app table, so a result appears once per requesting app and the returned
            // list can hold the same id more than once under GetAllAnalysis.
            var joinParams = (new (IDbDataParameter, IDbDataParameter)[]{
                (paramResultId, paramResultsRowId)
            });
            //setup DatatypeId & ItemId in Condition Param Values.
            var conditionParams = new List<(IDbDataParameter DBParam, string Comparator)>();
            
            var pDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, ct)
                .ConfigureAwait(false);
            conditionParams.Add((pDatatypeId, "="));

            
            // A null clientAppId leaves the app out of the filter, so rows requested by any
            // application are returned.
            if (clientAppId is not null) //If ClientAppId ID.
            {
                var pClientAppId =
                    await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false);
                conditionParams.Add((pClientAppId, "="));
            }

            // Only a specific item narrows the query; any other ItemId matches every item of the
            // datatype.
            if (itemId.IsSpecific) //If itemId is null don't pass a value
            {
                var pItemId = await CreateParameterAsync("ItemId", itemId, ct).ConfigureAwait(false);
                conditionParams.Add((pItemId, "="));
            }

            // Caller conditions are combined with the ones above using AND, so each one can only
            // narrow the result.
            if (additionalQueryParameters is not null)
            {
                conditionParams.AddRange(additionalQueryParameters);
            }

            // The alert and analysis variants differ only in the tables joined and the type column
            // read; useAnalysisTables picks both, so the pair always matches the join parameter
            // chosen above.
            var table = useAnalysisTables == false ? AlertResults() : AnalysisResults();
            var appTable = (useAnalysisTables == false ? AlertRequestingAppIds() : AnalysisRequestingAppIds());
            var typeFieldName = useAnalysisTables ? "AnalysisType" : "ComputedAlertType";
            // Both branches give the same value, so the "ByAnalysisValue" options always keep only
            // rows whose type column equals 2.
            var analysisType = useAnalysisTables ? 2L : 2L;
            using var data = await _dataStore.ReadRecordInnerJoinByReferenceAsync(table, appTable, joinParams, conditionParams, "AND", ct).ConfigureAwait(false);

            // An empty or missing result set is treated as "no rows" rather than an error.
            if (data is null || (data.Tables?.Count ?? 0) == 0 || data.Tables[0] is null)
            {
                return new List<long>();
            }
            // The switch below reduces the joined rows to ids in memory; Timestamp is stored as
            // text and parsed with the invariant culture, so a row whose Timestamp is null or
            // unparsable throws here rather than being skipped.
            var dt = data.Tables[0]!.AsEnumerable();
            var dataRowIds = retrievalOption switch
            {
                TelemetryAnalyticsRetrievalOption.All => dt.Select(r => r.Field<long>("Id")).ToList(),
                TelemetryAnalyticsRetrievalOption.LastSample => dt
                    .OrderByDescending(r => DateTime.Parse(r.Field<string>("Timestamp")!, CultureInfo.InvariantCulture)).Take(1).Select(r => r.Field<long>("Id")).ToList(),
                TelemetryAnalyticsRetrievalOption.LastSamplePerDay => dt
                    .GroupBy(r => DateTime.Parse(r.Field<string>("Timestamp")!, CultureInfo.InvariantCulture).Date).Select(g => g.OrderByDescending(r => DateTime.Parse(r.Field<string>("Timestamp")!, CultureInfo.InvariantCulture)).First()).Select(r => r.Field<long>("Id")).ToList(),
                TelemetryAnalyticsRetrievalOption.AllDaily => dt.Where(r => r.Field<long>(typeFieldName) == analysisType).Select(r => r.Field<long>("Id")).ToList(),
                TelemetryAnalyticsRetrievalOption.LastDailySample => dt.Where(r => r.Field<long>(typeFieldName) == analysisType)
                    .OrderByDescending(r => DateTime.Parse(r.Field<string>("Timestamp")!, CultureInfo.InvariantCulture)).Take(1).Select(r => r.Field<long>("Id")).ToList(),
                TelemetryAnalyticsRetrievalOption.LastDailySamplePerDay => dt.Where(r => r.Field<long>(typeFieldName) == analysisType)
                    .GroupBy(r => DateTime.Parse(r.Field<string>("Timestamp")!, CultureInfo.InvariantCulture).Date).Select(g => g.OrderByDescending(r => DateTime.Parse(r.Field<string>("Timestamp")!, CultureInfo.InvariantCulture)).First()).Select(r => r.Field<long>("Id")).ToList(),
                _ => new List<long> { }
            };
            _log.Trace($"{nameof(RetrieveDataRowIdsHelperAsync)}: Retrieved {dataRowIds.Count} row(s) for {DatatypeMetadataVault.GetMetadata(datatypeId).Name} with option {retrievalOption}");
            return dataRowIds;
        }

        /// <summary>
        /// Helper method to retrieve the saved data of a specific IDatatypeItem type object from the Data Store. Helper method to minimize code duplication
        /// </summary>
        /// <param name="rowIds">Collection of row ids representing specific data to retrieve</param>
        /// <param name="createItemAsync">Method that will convert a DataSet's DataRow into a IDatatypeItem </param>
        /// <param name="table">The dal datatype table</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <typeparam name="T">A type that implements the IDatatypeItem interface</typeparam>
        private async IAsyncEnumerable<(DatatypeId, T)> RetrieveSavedDataAsync<T>(IEnumerable<long> rowIds, Func<DataRow, CancellationToken, Task<T>> createItemAsync, RegisteredObject table, [EnumeratorCancellation]CancellationToken cancellationToken) 
            where T : IDatatypeItem
        {
            // All requested ids are read in one call; the order of the rows follows the data
            // store, not the order of rowIds.
            using var data = await _dataStore!.ReadRecordByIdsAsync(table, rowIds, cancellationToken).ConfigureAwait(false);

            if (data is null || (data.Tables?.Count ?? 0) == 0 || data.Tables![0] is null)
            {
                yield break;
            }

            // Convert the DataRow into a T item
            foreach (var dataRow in data.Tables[0]!.Rows.Cast<DataRow>())
            {
                var item = await createItemAsync(dataRow, cancellationToken).ConfigureAwait(false);

                // A row whose item comes back with LastHubUpdateTimeUtc equal to
                // DateTimeOffset.MinValue stops the enumeration with a corruption exception
                // carrying column 4; items already yielded stay with the caller.
                yield return item.Timestamp != DateTimeOffset.MinValue ? (new DatatypeId(dataRow.Field<string>("DatatypeId")!), item) : throw new HubDataCorruptionException("Analytics DM","RetrieveSavedDataAsync", dataRow[4]);
            }
        }

        private async Task AddConfigurationProfilesAsync(List<ConfigurationProfile> configProfiles, CancellationToken ct)
        {
            await _configurationProfiles.AddConfigurationProfilesAsync(configProfiles, ct);
        }

        /// <summary>
        /// Updates the AppIds with the ClientAppId that requested the analysis based upon the Id
        /// </summary>
        /// <param name="items">The alerts to update with the ClientAppIds</param>
        /// <param name="ct">The cancellation token</param>
        public async Task UpdateAlertsWithClientAppIdAsync(IEnumerable<ItemAndAppIds<IAlertDatatypeItem>> items, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            foreach (var item in items)
            {
                // Each client app of the item is linked to the stored rows of the alert (same alert
                // id and item id), as SaveAlertDatatypeAsync links them for new rows.
                using var data = await _dataStore!.ReadRecordByReferenceAsync(AlertResults(),
                [
                    (await CreateParameterAsync("AlertId", item.Item.AlertId, ct).ConfigureAwait(false), "="),
                    (await CreateParameterAsync(ItemIdFieldName, item.Item.ItemId, ct).ConfigureAwait(false), "=")
                ], ConditionalOperator.AND, ct).ConfigureAwait(false);
                var requests = data.Tables[0].AsEnumerable().SelectMany(r => item.ClientAppIds.Select(appId =>
                    DbRequestCreateRecord.Create(
                        DbParameterDescriptor.Create(ClientAppIdFieldName, appId),
                        DbParameterDescriptor.Create("AlertResultsRowId", r.Field<long>("Id"), DbType.Int64))));
                // One record is written per row and client app; a failure part way leaves
                // the earlier records written.
                await _dataStore!.CreateMultipleRecordsByReferenceAsync(AlertRequestingAppIds(), requests, ct).ConfigureAwait(false);
            }
        }

        public async IAsyncEnumerable<(IAlertDatatypeItem, string)> LoadDailyAlertDataAsync(DatatypeId datatypeId,  DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation]CancellationToken ct)
        {
            // The procedure receives UTC times; callers may pass any offset since it is converted
            // here.
            var p = (await CreateParametersAsync(new Dictionary<string, object?>() { { "@FromTime", fromTime.UtcDateTime }, { "@ToTime", toTime.UtcDateTime } }, ct).ConfigureAwait(false)).ToArray();
            IList<List<object?>?>? alerts = null;

            // The parameters are disposed once the procedure returns, before results are
            // enumerated, so they are not held while the caller consumes the stream.
            using (p[0])
            using (p[1])
            {
                // With no daily alert procedure configured the method yields nothing.
                if (_alertStoredProcedureDailyRolledUpData is not null)
                    alerts = await _dataStore.ExecuteStoredProcedureAsync(_alertStoredProcedureDailyRolledUpData, p, ct).ConfigureAwait(false);
            }

            if (alerts is null) yield break;

            foreach (var alert in alerts)
            {
                // Each result row is read by position: columns 1 to 3 are text, 4 a long and 5 the
                // value returned alongside the item; null columns fall back to empty text or 0.
                var item = new AlertDatatypeItem
                {
                    ItemId = ItemIdFromString((string?) alert?[1] ?? string.Empty),
                    SerializedBlob = ParseByteArrayValue((string?) alert?[2] ?? string.Empty) ?? [],
                    Timestamp = DateTimeOffset.Parse((string?) alert?[3] ?? DateTime.UnixEpoch.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                };

                yield return (item, (string?) alert?[5]?? string.Empty);
            }
        }
        
        /// <summary>
        /// Retrieves the saved analysis data for a specified datatype and item within a time range.
        /// </summary>
        /// <param name="datatypeId">The identifier of the datatype.</param>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="range">The time range to retrieve the data from.</param>
        /// <param name="cancellationToken">The cancellation token to interrupt the operation if needed.</param>
        /// <returns>An asynchronous enumerable collection of analysis datatype items.</returns>
        public async IAsyncEnumerable<(long, IAnalysisDatatypeItem)> RetrieveSavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation]CancellationToken cancellationToken)
        {
            // Two parameters are built, FromTime and ToTime; a bound left at
            // DateTimeOffset.MinValue or MaxValue is passed as null. Each bound runs its own
            // query, so results for the lower and upper bound are yielded separately and may
            // overlap.
            foreach (var idParam in await CreateParametersAsync(new Dictionary<string, object?> { { "FromTime", range.Start != DateTimeOffset.MinValue ? range.Start.UtcDateTime: null}, { "ToTime", range.End != DateTimeOffset.MaxValue ? range.End.UtcDateTime : null} }, cancellationToken).ConfigureAwait(false))
            {
                using (idParam)
                {
                    // A parameter whose name contains "To" becomes an upper bound using "<" and
                    // any other a lower bound using ">", so both bounds are exclusive.
                    await foreach (var item in RetrieveSavedAnalysisDataWithIdsHelperAsync(datatypeId, itemId, new List<(IDbDataParameter, string)> { (idParam, idParam.ParameterName.Contains("To") ? "<" : ">") }, cancellationToken).ConfigureAwait(false))
                        yield return item;
                }
            }

            _log.Trace($"{nameof(RetrieveSavedAnalysisDataAsync)}: Retrieved data for {DatatypeMetadataVault.GetMetadata(datatypeId).Name}.");
        }
        
        /// <summary>
        /// Retrieves the daily saved analysis data with IDs asynchronously for the specified datatype, item, and time range.
        /// </summary>
        /// <param name="datatypeId">The ID of the datatype.</param>
        /// <param name="itemId">The ID of the item.</param>
        /// <param name="range">The time range for data retrieval.</param>
        /// <param name="cancellationToken">The cancellation token for async operations.</param>
        /// <returns>An asynchronous enumerable collection of tuples containing the ID and analysis datatype item.</returns>
        public async IAsyncEnumerable<(long, IAnalysisDatatypeItem)> RetrieveDailySavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation]CancellationToken cancellationToken)
        {
            // Unlike the range-filtered queries, the daily procedure always receives both bounds,
            // including MinValue or MaxValue when the range is open.
            var p = (await CreateParametersAsync(new Dictionary<string, object?>() { { "@FromTime", range.Start.UtcDateTime }, { "@ToTime", range.End.UtcDateTime } }, cancellationToken).ConfigureAwait(false)).ToArray();
            IList<List<object?>?>? analysis = null;

            using (p[0])
            using (p[1])
            {
                if (_analysisStoredProcedureDailyRolledUpData is not null)
                    analysis = await _dataStore.ExecuteStoredProcedureAsync(_analysisStoredProcedureDailyRolledUpData, p, cancellationToken).ConfigureAwait(false);
            }

            if (analysis is null) yield break;

            foreach (var calc in analysis)
            {
                var item = new AnalysisDatatypeItem
                {
                    ItemId = ItemIdFromString((string?) calc?[1] ?? string.Empty),
                    SerializedBlob = ParseByteArrayValue((string?) calc?[2] ?? string.Empty) ?? [],
                    Timestamp = DateTime.Parse((string?) calc?[5] ?? DateTime.UnixEpoch.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                };

                // Column 0 is the row id; a null row yields id 0.
                yield return ((long) (calc?[0] ?? 0L), item);
            }

            _log.Trace($"{nameof(RetrieveSavedAnalysisDataAsync)}: Retrieved data for {DatatypeMetadataVault.GetMetadata(datatypeId).Name}.");
        }

        /// <summary>
        /// Helper method to retrieve the saved analysis data tied to a specified DatatypeId and ItemId in the Data Store. Helper method to minimize code duplication
        /// </summary>
        /// <param name="datatypeId">The type of analysis to retrieve</param>
        /// <param name="itemId">The instance of the datatype to retrieve the results for. Use ItemId.ApplicableToAllEntities if this is not applicable</param>
        /// <param name="additionalQueryParameters">Additional Query Parameters</param>
        /// <param name="ct">The cancellation token to cancel the operation</param>
        /// <returns>Collection of IAnalysisDatatypeItems</returns>
        private async IAsyncEnumerable<(long, IAnalysisDatatypeItem)> RetrieveSavedAnalysisDataWithIdsHelperAsync(DatatypeId datatypeId, ItemId itemId, IEnumerable<(IDbDataParameter DBParam, string Comparator)>? additionalQueryParameters, [EnumeratorCancellation]CancellationToken ct)
        {

            //Retrieve Row Ids based on parameters provided. If startTime or endTime is provided it will be used in the search
            var rowIds =
                await RetrieveDataRowIdsHelperAsync(null, datatypeId, itemId, true, additionalQueryParameters,
                    TelemetryAnalyticsRetrievalOption.LastSample, ct).ConfigureAwait(false);
            var table = AnalysisResults();

            //Retrieve date from the Analysis Datatype 
            await foreach ((_, IAnalysisDatatypeItem analysisDatatypeItem) in RetrieveSavedDataAsync(rowIds, CreateAnalysisDatatypeItemAsync, table, ct).ConfigureAwait(false))
            {
                // LastSample leaves at most one row id, the one that the item was read from.
                yield return (rowIds[0], analysisDatatypeItem);
            }
        }

        /// <summary>
        /// Retrieves the saved analysis data asynchronously for the specified client, datatype, item, and time range.
        /// </summary>
        /// <param name="clientAppId">The client ID.</param>
        /// <param name="datatypeId">The datatype ID.</param>
        /// <param name="itemId">The item ID.</param>
        /// <param name="range">The time range for the data retrieval.</param>
        /// <param name="cancellationToken">The cancellation token to cancel the operation.</param>
        /// <returns>An asynchronous enumerable of analysis datatype items.</returns>
        public async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation]CancellationToken cancellationToken)
        {
            foreach (var idParam in await CreateParametersAsync(new Dictionary<string, object?> { { "FromTime", range.Start != DateTimeOffset.MinValue ? range.Start.UtcDateTime: null}, { "ToTime", range.End != DateTimeOffset.MaxValue ? range.End.UtcDateTime : null} }, cancellationToken).ConfigureAwait(false))
            {
                using (idParam)
                {
                    await foreach (var item in RetrieveSavedAnalysisDataForClientHelperAsync(clientAppId, datatypeId, itemId, new List<(IDbDataParameter, string)> { (idParam, idParam.ParameterName.Contains("To") ? "<" : ">") }, cancellationToken).ConfigureAwait(false))
                        yield return item;
                }

            }
        }
        
        /// <summary>
        /// Retrieves the daily saved analysis data for a client asynchronously.
        /// </summary>
        /// <param name="clientAppId">The ID of the client application.</param>
        /// <param name="datatypeId">The ID of the data type.</param>
        /// <param name="itemId">The ID of the item.</param>
        /// <param name="range">The time range for retrieving the data.</param>
        /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
        /// <returns>An asynchronous enumerable collection of analysis data items.</returns>
        public async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveDailySavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation]CancellationToken cancellationToken)
        {

            var p = (await CreateParametersAsync(new Dictionary<string, object?>() { { "@FromTime", range.Start.UtcDateTime }, { "@ToTime", range.End.UtcDateTime } }, cancellationToken).ConfigureAwait(false)).ToArray();
            IList<List<object?>?>? data = null;

            // Without a configured procedure name nothing is returned, and the parameters created
            // above are left undisposed in that case.
            if (string.IsNullOrWhiteSpace(_clientProcedureAnalysisDailyData)) yield break;

            using (p[0])
            using (p[1])
            {
                if (_clientProcedureAnalysisDailyData is not null)
                    data = await _dataStore.ExecuteStoredProcedureAsync(_clientProcedureAnalysisDailyData, p, cancellationToken).ConfigureAwait(false);
            }

            if (data is null) yield break;

            foreach (var analysis in data)
            {
                var item = new AnalysisDatatypeItem
                {
                    ItemId = ItemIdFromString((string?) analysis?[1] ?? string.Empty),
                    SerializedBlob = ParseByteArrayValue((string?) analysis?[2] ?? string.Empty) ?? [],
                    Timestamp = DateTime.Parse((string?) analysis?[5] ?? DateTime.UnixEpoch.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                };
                yield return item;
            }

            _log.Trace($"{nameof(RetrieveSavedAnalysisDataAsync)}: Retrieved data for {DatatypeMetadataVault.GetMetadata(datatypeId).Name}.");
        }
        
       /// <summary>
        /// Helper method to retrieve the saved analysis data tied to a specified DatatypeId and ItemId for a specific ClientAppId in the Data Store. Helper method to minimize code duplication
        /// </summary>
        /// <param name="clientAppId">The ClientAppId associated with the data</param>
        /// <param name="datatypeId">The type of analysis to retrieve</param>
        /// <param name="itemId">The instance of the datatype to retrieve the results for. Use ItemId.ApplicableToAllEntities if this is not applicable</param>
        /// <param name="additionalQueryParameters">Additional Query Parameters</param>
        /// <param name="ct">The cancellation token to cancel the operation</param>
        /// <returns>Collection of IAnalysisDatatypeItems</returns>
        private async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientHelperAsync(ClientAppId clientAppId, DatatypeId datatypeId,
            ItemId itemId, IEnumerable<(IDbDataParameter DBParam, string Comparator)>? additionalQueryParameters, [EnumeratorCancellation]CancellationToken ct)
        {
            //Retrieve Row Ids based on parameters provided. If startTime or endTime is provided it will be used in the search
            var rowIds =
                await RetrieveDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, true, additionalQueryParameters,
                    TelemetryAnalyticsRetrievalOption.LastSample, ct).ConfigureAwait(false);
            var table = AnalysisResults();

            //Retrieve date from the Analysis Datatype
           await foreach ((DatatypeId _, IAnalysisDatatypeItem analysisDatatypeItem) in RetrieveSavedDataAsync(rowIds, CreateAnalysisDatatypeItemAsync, table, ct).ConfigureAwait(false))
            {
                yield return analysisDatatypeItem;
            }
        }
        
        /// <summary>
        /// Retrieves saved alert data for a specific client, datatype, and item asynchronously.
        /// </summary>
        /// <param name="clientAppId">The ID of the client application.</param>
        /// <param name="datatypeId">The ID of the datatype.</param>
        /// <param name="itemId">The ID of the item.</param>
        /// <param name="range">The time range for the data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>An asynchronous stream of tuples containing alert datatype items and their additional data.</returns>
        public async IAsyncEnumerable<(IAlertDatatypeItem, string)> RetrieveSavedAlertDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation]CancellationToken cancellationToken)
        {

            // Each bound is queried separately, as in the analysis variant, so up to two result
            // sets are yielded one after the other.
            foreach (var idParam in await CreateParametersAsync(new Dictionary<string, object?> { { "FromTime", range.Start != DateTimeOffset.MinValue ? range.Start.UtcDateTime: null}, { "ToTime", range.End != DateTimeOffset.MaxValue ? range.End.UtcDateTime : null} }, cancellationToken).ConfigureAwait(false))
            {
                using (idParam)
                {
                    await foreach (var item in RetrieveSavedAlertDataForClientHelperAsync(clientAppId, datatypeId, itemId, new List<(IDbDataParameter, string)> { (idParam, idParam.ParameterName.Contains("To") ? "<" : ">") }, cancellationToken).ConfigureAwait(false))
                        yield return item;
                }

            }
        }
        
        /// <summary>
        /// Retrieves saved alert data with IDs based on the provided datatypeId, itemId, and range asynchronously.
        /// </summary>
        /// <param name="datatypeId">The datatypeId of the alert data.</param>
        /// <param name="itemId">The itemId of the alert data.</param>
        /// <param name="range">The time range for retrieving the alert data.</param>
        /// <param name="cancellationToken">The cancellation token to abort the operation if needed.</param>
        /// <returns>An asynchronous enumerable of tuples containing the ID, alert item, and last hub update time.</returns>
        public async IAsyncEnumerable<(long, IAlertDatatypeItem, string)> RetrieveSavedAlertDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation]CancellationToken cancellationToken)
        {

            foreach (var idParam in await CreateParametersAsync(new Dictionary<string, object?> { { "FromTime", range.Start != DateTimeOffset.MinValue ? range.Start.UtcDateTime: null}, { "ToTime", range.End != DateTimeOffset.MaxValue ? range.End.UtcDateTime : null} }, cancellationToken).ConfigureAwait(false))
            {
                using (idParam)
                {
                    await foreach (var item in RetrieveSavedAlertDataWithIdsHelperAsync(datatypeId, itemId, new List<(IDbDataParameter, string)> { (idParam, idParam.ParameterName.Contains("To") ? "<" : ">") }, cancellationToken).ConfigureAwait(false))
                        yield return item;
                }

            }
        }

        /// <summary>
        /// The alert item of an <c>AlertResults</c> row: <see cref="CreateAlert"/> reads the columns that
        /// <see cref="AddRecordsAsync"/> writes.
        /// </summary>
        private Task<IAlertDatatypeItem> CreateAlertDatatypeItemAsync(DataRow row, CancellationToken ct) => CreateAlert(row, ct);

        // Left out: reads a tag table, columns and an AlertDatatypeItem constructor that stand nowhere; the AlertResults row is read by CreateAlert in AnalyticsDataManager.AlertRecords.cs.
#if OTHER_SCHEMA
        /// <summary>
        /// Converts a DataRow from the Database into a IAlertDatatypeItem for Alert.
        /// </summary>
        /// <param name="row">The DataRow to convert.</param>
        /// <returns>The converted IAlertDatatypeItem.</returns>
        private async Task<IAlertDatatypeItem> CreateAlertDatatypeItemAsync(DataRow row, CancellationToken ct)
        {
            //Get Tag Names.
            var tagNames = new List<string>();
            // Column 4 holds the tag row id; a null there means the alert has no tag, and only the
            // first row's Name of the tag record is used.
            if (!await row.IsNullAsync(4, ct))
            {
                var tagName = (await _dataStore!.ReadRecordByIdAsync(AlertTags(), (long)row[4]!, ct).ConfigureAwait(false))?.Tables?[0]?.Rows[0]?.Field<string>("Name");
                if (tagName is not null) tagNames.Add(tagName);
            }


            //Retrieve Configuration Profiles
            var configProfiles = await _configurationProfiles!.RetrieveConfigProfilesIfPopulated(row, ct).ConfigureAwait(false);

            //Create data item in Alert item
            var ruleId    = row.Field<string>("RuleId");
            var highlight = row.Field<string>("HighlightedEntityInstances");
            // A null column 3 falls back to the generic Alert datatype name; otherwise the
            // column's value is looked up in the metadata vault. Column 13 is parsed with the
            // current culture, unlike the invariant parses elsewhere.
            var item = new AlertDatatypeItem((string)row[0]!,(string)row[1]!,
                (string)row[2]!, await row.IsNullAsync(3, ct)?
                    new DatatypeId((string)DatatypeMetadataVault.GetMetadata(Alert.Id)!.Name!) :
                    new DatatypeId((string)DatatypeMetadataVault.GetMetadata((string)row[3]!)!.Name!), DateTimeOffset.Parse((string)row[13]!),tagNames, configProfiles, ruleId, highlight);
            
            return item;
        }

#endif

        // Left out: clashes with CreateAnalysisDatatypeItemAsync in AnalyticsDataManager.RowReaders.cs, whose copy reads the columns of the AnalysisResults table.
#if CLASHING_COPY
        /// <summary>
        /// Converts a DataRow from the Database into a IAnalysisDatatypeItem.
        /// </summary>
        /// <param name="row">The DataRow to convert.</param>
        /// <returns>The converted IAnalysisDatatypeItem.</returns>
        private async Task<IAnalysisDatatypeItem> CreateAnalysisDatatypeItemAsync(DataRow row, CancellationToken ct)
        {
            //Get Tag Names.
            var tagNames = new List<string>();
            // Column 3 is read as a tag row id here and also cast to string below, so this column
            // must fit whichever read the row reaches.
            if (!await row.IsNullAsync(3, ct))
            {
                var tagName = (await _dataStore!.ReadRecordByIdAsync(AnalysisTags(), (long)row[3]!, ct).ConfigureAwait(false))?.Tables?[0]?.Rows[0]?.Field<string>("Name");
                if (tagName is not null) tagNames.Add(tagName);
            }

            //Retrieve and Convert Configuration Profiles.
            var configProfiles = await _configurationProfiles!.RetrieveConfigProfilesIfPopulated(row, ct).ConfigureAwait(false);

            //Create Analysis Datatype Item.
            return new AnalysisDatatypeItem(new DatatypeId((string)row[1]!), (string)row[2]!,
                (string)row[3]!, tagNames, configProfiles,
                DateTime.Parse((string)row[9]!, CultureInfo.InvariantCulture));
        }
#endif
    }
