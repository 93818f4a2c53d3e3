using System.Data;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The members of the analytics data manager that its pieces call: the column names of its tables,
/// how an analysis or alert item is written to and read from its results table, and the reads that
/// the pieces go through.
/// </summary>
public sealed partial class AnalyticsDataManager
{
    private const string ClientAppIdFieldName = "ClientAppId";
    private const string DatatypeIdFieldName = "DatatypeId";
    private const string ItemIdFieldName = "ItemId";
    private const string RequestIdFieldName = "RequestId";
    private const string ReceivedFieldName = "Received";
    private const string ExpiresFieldName = "Expires";
    private const string DurationFieldName = "Duration";
    private const string PARAMETERS_FIELD_NAME = "Parameters";

    /// <summary>
    /// The data store is a file database that runs no stored procedures, so the daily roll-ups
    /// have no procedure to run.
    /// </summary>
    private readonly string? _alertStoredProcedureDailyRolledUpData = null;
    private readonly string? _analysisStoredProcedureDailyRolledUpData = null;
    private readonly string? _clientProcedureAnalysisDailyData = null;

    /// <summary>
    /// The data store must have been handed to this plugin.
    /// </summary>
    private Task<bool> ValidateDatastoreAsync(CancellationToken ct)
    {
        if (_dataStore is null)
        {
            _log.Error($"{nameof(AnalyticsDataManager)}: no data store plugin");
        }

        return Task.FromResult(_dataStore is not null);
    }

    /// <summary>
    /// The base connects to the data store on its own; when it is already initialized, no state
    /// change follows, so its state is taken here.
    /// </summary>
    private async Task OnConnectToDataSourceAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        if (!_baseInitialized && await base.GetCurrentInitializationStateAsync().ConfigureAwait(false) == InitializationState.Initialized)
        {
            OnBaseInitialized(InitializationState.Initialized);
        }
    }

    #region Analysis results

    /// <summary>
    /// The analysis results row of an item: its columns in the <c>AnalysisResults</c> table.
    /// </summary>
    private DbRequestCreateRecord CreateAnalysisRecord(IAnalysisDatatypeItem item, DbParameterDescriptor[] parameters) =>
        DbRequestCreateRecord.Create([
            DbParameterDescriptor.Create(ItemIdFieldName, item.ItemId ?? ItemId.All),
            DbParameterDescriptor.Create("Value", Convert.ToBase64String(item.SerializedBlob ?? [])),
            DbParameterDescriptor.Create("FromTime", item.FromTime),
            DbParameterDescriptor.Create("ToTime", item.ToTime),
            DbParameterDescriptor.Create("TimeZoneOffset", item.Timestamp.Offset),
            DbParameterDescriptor.Create(nameof(AnalysisId), item.AnalysisId ?? GuidIdentifier<AnalysisId>.New()),
            DbParameterDescriptor.Create(nameof(AnalysisType), (long)item.AnalysisType, DbType.Int64),
            DbParameterDescriptor.Create("AnalysisScore", item.AnalysisScore ?? -1d, DbType.Double),
            DbParameterDescriptor.Create("InputQuality", item.InputQuality, DbType.Double),
            DbParameterDescriptor.Create("CollectionDetails", JsonConvert.SerializeObject(item.CollectionDetails)),
            DbParameterDescriptor.Create("PluginId", item.PluginId),
            DbParameterDescriptor.Create("PluginVersion", item.PluginVersion?.ToString() ?? string.Empty),
            .. parameters
        ]);

    /// <summary>
    /// The analysis results rows stamped between <paramref name="from"/> and <paramref name="to"/>
    /// (both inclusive).
    /// </summary>
    private async IAsyncEnumerable<(long rowId, AnalysisDatatypeItemContract analysisItem)> Filter(DateTimeOffset from, DateTimeOffset to)
    {
        var ct = _tokenSource.Token;
        using var data = await _dataStore!.ReadRecordByReferenceAsync(AnalysisResults(),
        [
            (await CreateParameterAsync("Timestamp", from, ct).ConfigureAwait(false), ">="),
            (await CreateParameterAsync("Timestamp", to, ct).ConfigureAwait(false), "<=")
        ], ConditionalOperator.AND, ct).ConfigureAwait(false);
        foreach (DataRow row in data.Tables[0].Rows)
        {
            var rowId = row.GetIntegerField("Id");
            yield return (rowId, new AnalysisDatatypeItemContract(new DatatypeId(row.Field<string>(DatatypeIdFieldName)!),
                await CreateAnalysisDatatypeItemAsync(row, ct).ConfigureAwait(false)));
        }
    }

    /// <summary>
    /// The records as a list, or null when there are none.
    /// </summary>
    private static async Task<IEnumerable<T>?> AnyIfNotEmpty<T>(IAsyncEnumerable<T> records)
    {
        var list = await records.ToListAsync().ConfigureAwait(false);
        return list.Count == 0 ? null : list;
    }

    private static async IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)> TransformRecordsAsync(
        IEnumerable<(long rowId, AnalysisDatatypeItemContract analysisItem)>? records)
    {
        await Task.CompletedTask.ConfigureAwait(false);
        foreach (var (rowId, analysisItem) in records ?? [])
        {
            yield return (rowId, analysisItem.Item);
        }
    }

    /// <summary>
    /// The requesting app rows of the analysis results of <paramref name="clientAppId"/> (of every
    /// client for null).
    /// </summary>
    private List<RequestingAppIdRecord> FilterByAppId(ClientAppId? clientAppId, DateTimeOffset from, DateTimeOffset to)
    {
        var ct = _tokenSource.Token;
        IEnumerable<(IDbDataParameter, string)>? conditions = clientAppId is null
            ? null
            : [(CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct).AsTask().GetAwaiter().GetResult(), "=")];
        using var data = _dataStore!.ReadRecordByReferenceAsync(AnalysisRequestingAppIds(), conditions!, "AND", ct).GetAwaiter().GetResult();
        return data.Tables[0].AsEnumerable()
            .Select(r => new RequestingAppIdRecord(new ClientAppId(r.Field<string>(ClientAppIdFieldName)!))
            {
                ResultsTableName = AnalysisResults(),
                ResultsRowId = r.GetIntegerField("AnalysisResultsRowId")
            }).ToList();
    }

    /// <summary>
    /// Streams the analysis added to every subscriber of its datatype (alert actions excepted).
    /// </summary>
    private void OnAnalysisDataAdded(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> items, CancellationToken ct)
    {
        _ = StreamDataAsync(datatypeId, items.GroupBy(x => x.Item.ItemId).Select(g => ToIdDataPair(g.Key, g)), ct)
            .ContinueWith(t => _log.Error($"{nameof(OnAnalysisDataAdded)}: streaming {datatypeId} failed").Debug(t.Exception!),
                TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Removes the alert subscriptions of the client (of every client for null) for the datatype,
    /// item and parameters (serialized, as the subscription holds and stores them).
    /// </summary>
    private async Task RemoveAlertSubscriptionRequestAsync(ClientAppId? clientAppId, DatatypeId datatypeId, ItemId itemId,
        string parameters, CancellationToken ct)
    {
        List<IDbDataParameter> conditions =
        [
            await CreateParameterAsync(DatatypeIdFieldName, datatypeId, ct).ConfigureAwait(false),
            await CreateParameterAsync(PARAMETERS_FIELD_NAME, parameters, ct).ConfigureAwait(false)
        ];
        if (itemId.IsSpecific)
        {
            conditions.Add(await CreateParameterAsync(ItemIdFieldName, itemId, ct).ConfigureAwait(false));
        }

        var id = clientAppId is null ? conditions[0] : await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct).ConfigureAwait(false);
        var removed = await _dataStore!.DeleteRecordByReferenceAsync(AlertSubscriptions(), id, "=",
            clientAppId is null ? conditions.Skip(1) : conditions, "=", ConditionalOperator.AND, ct).ConfigureAwait(false);
        _log.Info($"Removed {removed} alert subscription(s) of {datatypeId} {itemId}");
    }

    /// <summary>
    /// Writes the analysis results records of the datatype.
    /// </summary>
    private async Task SaveAnalysisListAsync(DatatypeId datatypeId, IEnumerable<DbRequestCreateRecord> records, CancellationToken ct)
    {
        var rowIds = await _dataStore!.CreateMultipleRecordsByReferenceAsync(AnalysisResults(), records, ct).ConfigureAwait(false);
        _log.Trace($"{nameof(SaveAnalysisListAsync)}: added {rowIds.Count()} {datatypeId} analysis-result record(s)");
    }

    /// <summary>
    /// The cleanup's first step: it goes on once the data manager has started, as its deletes need
    /// the tables.
    /// </summary>
    private async Task DeleteExpiredAnalysisAsync(CancellationToken ct) =>
        await WaitForStartBeforeCleanupAsync(ct).ConfigureAwait(false);

    private Task DeleteExpiredAnalysisResultsAsync(DateTimeOffset expiryDateTime, CancellationToken ct) =>
        CleanupAnalysisResultsAsync(expiryDateTime, ct);

    private Task DeleteExpiredAlertResultsAsync(DateTimeOffset expiryDateTime, CancellationToken ct) =>
        CleanupAlertResultsAsync(expiryDateTime, ct);

    #endregion

    #region Alert results

    /// <summary>
    /// The alert results rows that the client subscribed to (through the requesting app ids) and
    /// that hold the conditions.
    /// </summary>
    private async Task<DataSet> RetrieveAlertResultsForClientWithSubscribedAppId(IEnumerable<(IDbDataParameter Value, string Comparator)> conditions, CancellationToken ct) =>
        await _dataStore!.ReadRecordInnerJoinByReferenceAsync(AlertResults(), AlertRequestingAppIds(),
            [(await CreateParameterAsync("Id", null, DbType.AnsiString, ct).ConfigureAwait(false),
              await CreateParameterAsync("AlertResultsRowId", null, DbType.AnsiString, ct).ConfigureAwait(false))],
            conditions, "AND", ct).ConfigureAwait(false);

    private AsyncResultStream<AlertAndJsonParams> RetrieveSavedAlertDataForClientWithSubscribedAppIdAsync(
        Func<IEnumerable<(IDbDataParameter Value, string Comparator)>, CancellationToken, Task<DataSet>> query,
        IEnumerable<(IDbDataParameter Value, string Comparator)> conditions, CancellationToken ct) =>
        new(ReadAlertsAsync(query, conditions, ct));

    private async IAsyncEnumerable<AlertAndJsonParams> ReadAlertsAsync(
        Func<IEnumerable<(IDbDataParameter Value, string Comparator)>, CancellationToken, Task<DataSet>> query,
        IEnumerable<(IDbDataParameter Value, string Comparator)> conditions, [EnumeratorCancellation] CancellationToken ct)
    {
        using var data = await query(conditions, ct).ConfigureAwait(false);
        foreach (DataRow row in data.Tables[0].Rows)
        {
            yield return new AlertAndJsonParams(row.GetIntegerField("Id"), JsonConvert.SerializeObject(await CreateAlert(row, ct).ConfigureAwait(false)), row.Field<string>(PARAMETERS_FIELD_NAME));
        }
    }

    #endregion

    /// <summary>
    /// Parameters of the data store from names and values; a null value is stored as null.
    /// </summary>
    private async Task<IEnumerable<OwnedParameter>> CreateParametersAsync(IDictionary<string, object?> values, CancellationToken ct)
    {
        var parameters = new List<OwnedParameter>();
        foreach (var (name, value) in values)
        {
            parameters.Add(new OwnedParameter(await CreateParameterAsync(name.TrimStart('@'), value,
                value is DateTime or DateTimeOffset ? DbType.DateTimeOffset : DbType.String, ct).ConfigureAwait(false)));
        }

        return parameters;
    }
}
