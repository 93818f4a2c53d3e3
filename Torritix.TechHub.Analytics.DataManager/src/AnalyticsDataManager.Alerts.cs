using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Newtonsoft.Json;
using DataManagerExceptions = Torritix.TechHub.Sdk.Exceptions.DataManager;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// Plugin for accessing the analytics datastore and entity methods
/// </summary>
public sealed partial class AnalyticsDataManager : BaseDataManager
{
    #region Analytics Data Manager Plugin Definition

    #region Alert Subscription Entity Methods

    /// <summary>
    /// Save an AlertSubscription
    /// </summary>
    /// <param name="clientAppId">Id of the request originator</param>
    /// <param name="request">Object containing relevant information</param>
    /// <param name="cancellationToken">"Pulling the rug" from underneath method</param>
    /// <returns>Task</returns>
    public async Task SaveAlertSubscriptionRequestAsync(
        ClientAppId clientAppId,
        AlertSubscription request,
        CancellationToken cancellationToken)
    {
        // The linked source is disposed when the method returns, so the derived token must not be
        // kept beyond this call.
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        // Waiting for the service to start must happen before any parameter is built or any store
        // call is made.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        _log.Trace($"{nameof(SaveAlertSubscriptionRequestAsync)}: Request received: {JsonConvert.SerializeObject(request, Formatting.Indented)}");

        // The result is 0 when a matching subscription already exists. Otherwise it is the row
        // count reported by the store's create call.
        var result = await CreateAlertSubscriptionRequestAsync(clientAppId, request, ct).ConfigureAwait(false);

        _log.Trace($"{nameof(SaveAlertSubscriptionRequestAsync)}: Result: {result}");
    }

    /// <summary>
    /// Remove an AlertSubscription
    /// </summary>
    /// <param name="clientAppId">ClientAppId of the request</param>
    /// <param name="datatypeId">datatypeId of the request</param>
    /// <param name="itemId">itemId of the request</param>
    /// <param name="parameters">parameters of the request</param>
    /// <param name="cancellationToken">"Pulling the rug" from underneath method</param>
    /// <returns>Task</returns>
    /// <exception cref="DataManagerExceptions.NoRecordsDeletedException">Did not delete anything</exception>
    public async Task RemoveAlertSubscriptionRequestAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(RemoveAlertSubscriptionRequestAsync)}: Removing custom alert request with id {clientAppId}");
        IDbDataParameter paramClientAppId = await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct).ConfigureAwait(false);
        // The initial capacity of two covers the datatype and parameters conditions. The list
        // grows by one only when an item filter is added.
        var conditionParameters = new List<IDbDataParameter>(2)
        {
            await CreateParameterAsync(DatatypeIdFieldName, datatypeId, ct).ConfigureAwait(false),
            await CreateParameterAsync("parameters", parameters is not null ? JsonConvert.SerializeObject(parameters) : string.Empty, ct).ConfigureAwait(false)
        };
        // Leaving out the item filter when the item id is not specific removes the client's
        // subscriptions for every item of this datatype that have the same serialized parameters.
        if (itemId.IsSpecific)
        {
            conditionParameters.Add(await CreateParameterAsync(ItemIdFieldName, itemId, ct).ConfigureAwait(false));
        }

        // This single comparator string is passed alongside the two or three condition parameters
        // built above, and the clauses are joined with AND.
        var conditions = "=";
        var result =
            await _dataStore.DeleteRecordByReferenceAsync(AlertSubscriptions(),
                                                          paramClientAppId, "=", conditionParameters, conditions, "AND",
                                                          ct).ConfigureAwait(false);
        // Zero deleted rows is reported as an error to the caller. More than one deleted row is
        // allowed, but it is logged as a warning rather than as info.
        if (result == 0)
        {
            var msg = $"Cannot remove alert request with id {clientAppId} as it doesn't exist in the db";
            _log.Error("Cannot remove client request as it doesn't exist").Debug(msg);
            throw new NoRecordsDeletedException(msg);
        }

        var resultString = $"Removed {result} requests with id {clientAppId}";
        if (result != 1)
        {
            _log.Warning(resultString);
        } else
        {
            _log.Info(resultString);
        }
    }

    /// <summary>
    /// Remove a CustomAlertRequest
    /// </summary>
    /// <param name="requestId">Id of the request to remove</param>
    /// <param name="cancellationToken">The containing method's cancellation token</param>
    /// <returns>Task</returns>
    /// <exception cref="DataManagerExceptions.NoRecordsDeletedException">Did not delete anything</exception>
    public async Task RemoveCustomAlertRequestAsync(CustomAlertRequestId requestId, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(RemoveCustomAlertRequestAsync)}: Removing custom alert request with id {requestId}");
        IDbDataParameter paramRequestId = await CreateParameterAsync(RequestIdFieldName, requestId, ct);

        var result = await _dataStore.DeleteRecordByReferenceAsync(CustomAlerts(), paramRequestId, ct: ct);

        if (result == 0)
        {
            var msg = $"Cannot remove custom alert request with id {requestId} as it doesn't exist in the db";
            _log.Error("Cannot remove client request as it doesn't exist").Debug(msg);
            throw new NoRecordsDeletedException(msg);
        }

        var resultString = $"Removed {result} requests with id {requestId}";
        if (result != 1)
        {
            _log.Warning(resultString);
        }
        else
        {
            _log.Info(resultString);
        }
    }

    /// <summary>
    /// Retrieve custom alert requests
    /// </summary>
    /// <param name="clientAppId">Id of the request originator</param>
    /// <param name="datatypeId">Id of the alert datatype in question</param>
    /// <param name="itemId">ItemId parameter for the alert datatype</param>
    /// <param name="cancellationToken">The containing method's cancellation token</param>
    /// <returns>Matching custom alert requests</returns>
    public async IAsyncEnumerable<CustomAlertRequestData> RetrieveCustomAlertRequestsAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The linked source lives as long as the enumeration and is disposed when the caller stops
        // iterating or the iterator completes.
        using var cs = LinkToken(cancellationToken);
        var ct = cs.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(RetrieveCustomAlertRequestsAsync)}: Retrieving custom alert requests from the data store");
        IDbDataParameter[] parameters      =
        [
            await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct),
            await CreateParameterAsync(DatatypeIdFieldName, datatypeId, ct)
        ];
        var            conditions           = new[] {"=", "="};
        // This filter is added only for a specific item; otherwise every item of the datatype for
        // this client matches.
        IDbDataParameter? paramItem = null;
        if (itemId.IsSpecific)
        {
            paramItem = await CreateParameterAsync(ItemIdFieldName, itemId, ct);
            parameters = [.. parameters, paramItem];
            conditions = [.. conditions, "="];
        }

        var anyResults = false;
        await using var enumerator = _dataStore.ReadRecordsByReferenceAsync(CustomAlerts(), parameters, conditions, ConditionalOperator.AND, ct);
        await foreach (var row in enumerator)
        {
            // Cancellation is checked between rows, so a long result set can be stopped while the
            // caller is still consuming it.
            ct.ThrowIfCancellationRequested();
            if (!anyResults)
            {
                anyResults = true;
            }

            // The parameters stay in their stored (JSON) form: an interface is not read back from
            // JSON. Expires follows from Received and Duration.
            yield return row.ToCustomAlertRequestData();
        }

        _log.Trace($"{nameof(RetrieveCustomAlertRequestsAsync)}: Retrieved {(anyResults ? " some" : "no")} custom alert requests from the data store");
    }

    /// <summary>
    /// Retrieve all the custom alert requests from the data store.
    /// </summary>
    /// <param name="cancellationToken">The containing method's cancellation token</param>
    /// <returns>Collection of all custom alert requests</returns>
    public async Task<IEnumerable<CustomAlertRequestData>> LoadCustomAlertRequestsAsync(CancellationToken cancellationToken)
    {
        _log.Trace($"{nameof(LoadCustomAlertRequestsAsync)}: Retrieving custom alert requests from the data store");

        var allRequests = new List<CustomAlertRequestData>();
        using (DataSet customAlertRequests = await _dataStore.ReadRecordsAsync(CustomAlerts()))
        {
            // A null DataSet from the store gives an empty list instead of an exception.
            if (customAlertRequests is not null)
            {
                // Only the first table of the DataSet is read.
                foreach (DataRow row in customAlertRequests.Tables[0].Rows)
                {
                    allRequests.Add(row.ToCustomAlertRequestData());
                }
            }
        }

        _log.Trace($"{nameof(LoadCustomAlertRequestsAsync)}: Retrieved {allRequests.Count} custom alert requests from the data store");

        return allRequests;
    }

    // Left out: clashes with RetrieveAlertSubscriptionRequestsForClientAsync in AnalyticsDataManager.SubscriptionsAndIds.cs, whose copy reads the subscriptions of every client for a null client id, as RemoveExpiredAlertSubscriptionAsync asks.
#if CLASHING_COPY
    /// <summary>
    /// Retrieve all the AlertSubscription for a client
    /// </summary>
    /// <param name="clientAppId">Id of the request originator</param>
    /// <param name="cancellationToken">The containing method's cancellation token</param>
    /// <returns>Alert subscriptions of the client</returns>
    public async IAsyncEnumerable<AlertSubscription> RetrieveAlertSubscriptionRequestsForClientAsync(
        ClientAppId clientAppId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The token from this linked source is the one passed to the store, so it follows both the
        // caller's token and the linked one.
        using var cs = LinkToken(cancellationToken);
        var ct = cs.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(RetrieveAlertSubscriptionRequestsForClientAsync)}: Retrieving alert request for client");
        IDbDataParameter parameter = await CreateParameterAsync(ClientAppIdFieldName, clientAppId);

        var anyResults = false;
        await using var enumerator = _dataStore.ReadRecordsByReferenceAsync(AlertSubscriptions(), parameter, "=", ct);
        await foreach (var row in enumerator)
        {
            ct.ThrowIfCancellationRequested();
            if (!anyResults)
            {
                anyResults = true;
            }

            yield return new()
            {
                DatatypeId = row[DatatypeIdFieldName] as string ?? throw new RecordRetrievalException("Missing the DatatypeIdFieldName column"),
                ItemId = ItemId.FromBase64String(row[ItemIdFieldName] as string ?? throw new RecordRetrievalException("Missing the ItemIdFieldName column")),
                Received = DateTimeOffset.Parse(row[ReceivedFieldName] as string   ?? throw new RecordRetrievalException("Missing the ReceivedFieldName column")),
                Duration = TimeSpan.Parse(row[DurationFieldName] as string         ?? throw new RecordRetrievalException("Missing the row[DurationFieldName] column")),
                Parameters = string.IsNullOrEmpty(row[PARAMETERS_FIELD_NAME] as string)
                    ? null
                    : (JsonConvert.DeserializeObject(row[PARAMETERS_FIELD_NAME] as string ?? string.Empty) as IAlertParameters),
            };
        }

        _log.Trace($"{nameof(RetrieveAlertSubscriptionRequestsForClientAsync)}: Retrieved {(anyResults ? " some" : "no")} alert subscriptions from the data store");
    }
#endif

    #endregion Alert Subscription Entity Methods

    #region Datatype Entity Methods

    /// <summary>
    /// Retrieve saved alert data for a specific client over a time range
    /// </summary>
    /// <param name="clientAppId">Id of the request originator</param>
    /// <param name="datatypeId">Kind of data of interest</param>
    /// <param name="itemId">More narrowly scoped kind of data of interest</param>
    /// <param name="fromTime">Time range starting point</param>
    /// <param name="toTime">Time range ending point</param>
    /// <param name="cancellationToken">Cancel the operation</param>
    /// <returns>All the intersecting data with the appropriate time range</returns>
    public async IAsyncEnumerable<(IAlertDatatypeItem item, String? markerValue)> RetrieveSavedAlertDataForClientAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cs = LinkToken(cancellationToken);
        var ct = cs.Token;

        _log.Trace($"{nameof(RetrieveSavedAlertDataForClientAsync)}: Retrieving saved alert data for client from {fromTime} to {toTime}.");
        // The time window is half-open: Timestamp >= fromTime and < toTime. For example, from 10:00
        // to 11:00 includes a record received at 10:00 but not one received at 11:00, so adjacent
        // windows never return the same record twice.
        await foreach (var val in RetrieveSavedAlertDataForClientHelperAsync(clientAppId, datatypeId,itemId,
            [
                (await CreateParameterAsync("Timestamp", fromTime, ct), ">="),
                (await CreateParameterAsync("Timestamp", toTime, ct), "<"),
            ],
            ct))
        {
            ct.ThrowIfCancellationRequested();
            yield return val;
        }
    }

    #endregion Datatype Entity Methods

    private async IAsyncEnumerable<(IAlertDatatypeItem Item, string? AlertParameters)>
        RetrieveSavedAlertDataForClientHelperAsync(ClientAppId clientAppId,
            DatatypeId datatypeId, ItemId itemId,
            IEnumerable<(IDbDataParameter Value, string Comparator)> additionalQueryParameters,
            [EnumeratorCancellation] CancellationToken ct)
    {
        _log.Trace($"{nameof(RetrieveSavedAlertDataForClientHelperAsync)}: getting alert records for {clientAppId}, {datatypeId}, {itemId}");

        if (itemId.IsSpecific)
        {
            var itemParameters = new[]
            {
                (await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct), "="),
                (await CreateParameterAsync(DatatypeIdFieldName, datatypeId, ct), "="),
                (await CreateParameterAsync(ItemIdFieldName, itemId, ct), "=")
            };

            // The client, datatype and item equality filters come first, followed by the caller's
            // time-range conditions, all joined with AND by the query.
            IEnumerable<(IDbDataParameter Value, string Comparator)> itemQueryParameters = [.. itemParameters, ..additionalQueryParameters,];
            await using var itemEnumerator = RetrieveSavedAlertDataForClientWithSubscribedAppIdAsync(RetrieveAlertResultsForClientWithSubscribedAppId,
                itemQueryParameters, ct);
            // The item is rebuilt from the stored JSON using the requested datatype and item id.
            await foreach (AlertAndJsonParams item in itemEnumerator)
            {
                ct.ThrowIfCancellationRequested();
                yield return (new DeserializedAlertDatatypeItem(item.Json, datatypeId, itemId), item.AlertParameters);
            }

            // Stops here so the item-specific results are not followed by a second, unfiltered
            // query for the whole datatype.
            yield break;
        }

        var parameters = new[]
        {
            (await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct), "="),
            (await CreateParameterAsync(DatatypeIdFieldName, datatypeId, ct), "=")
        };

        IEnumerable<(IDbDataParameter Value, string Comparator)> queryParameters = [
            ..parameters, ..additionalQueryParameters];
        await using var enumerator = RetrieveSavedAlertDataForClientWithSubscribedAppIdAsync(RetrieveAlertResultsForClientWithSubscribedAppId,
            queryParameters, ct);
        // For a non-specific item, every row is rebuilt with the requested, non-specific item id
        // rather than one read from the row.
        await foreach (AlertAndJsonParams item in enumerator)
        {
            ct.ThrowIfCancellationRequested();
            yield return (new DeserializedAlertDatatypeItem(item.Json, datatypeId, itemId), item.AlertParameters);
        }
    }

    /// <summary>
    /// Retrieve daily saved alert data over a time range
    /// </summary>
    /// <param name="datatypeId">Kind of data of interest</param>
    /// <param name="itemId">More narrowly scoped kind of data of interest</param>
    /// <param name="range">Time range constraint</param>
    /// <param name="cancellationToken">Cancel the operation</param>
    /// <returns>All the intersecting data with the appropriate time range</returns>
    public async IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string? markerValue)>
        RetrieveDailySavedAlertDataWithIdsAsync(DatatypeId            datatypeId,
            ItemId                                                    itemId,
            TimeRange                                                 range,
            [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cs = LinkToken(cancellationToken);
        var ct = cs.Token;

        _log.Trace($"{nameof(RetrieveDailySavedAlertDataWithIdsAsync)}: Retrieving daily saved alert data for client from {range.Start} to {range.End}.");
        // The range is treated as Start inclusive and End exclusive, the same as the
        // client-specific retrieval.
        await foreach ((long id, IAlertDatatypeItem item, string? parameters) in RetrieveSavedAlertDataWithIdsHelperAsync(datatypeId, itemId,
            [ (await CreateParameterAsync("Timestamp", range.Start, ct),">="),
            (await CreateParameterAsync("Timestamp", range.End, ct),"<")],
            ct))
        {
            ct.ThrowIfCancellationRequested();
            yield return (id, item, parameters);
        }
    }

    /// <summary>
    /// Retrieve saved alert data over a time range
    /// </summary>
    /// <param name="datatypeId">Kind of data of interest</param>
    /// <param name="itemId">More narrowly scoped kind of data of interest</param>
    /// <param name="from">Time range starting point</param>
    /// <param name="to">Time range ending point</param>
    /// <param name="cancellationToken">Cancel the operation</param>
    /// <returns>All the intersecting data with the appropriate time range</returns>
    public async IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string? markerValue)>
        RetrieveSavedAlertDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to,
            [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cs = LinkToken(cancellationToken);
        var ct = cs.Token;

        _log.Trace($"{nameof(RetrieveSavedAlertDataWithIdsAsync)}: Retrieving saved alert data for client from {from} to {to}."); await foreach ((long id,
            IAlertDatatypeItem item, string? parameters) in
            RetrieveSavedAlertDataWithIdsHelperAsync(datatypeId, itemId, [(await CreateParameterAsync("Timestamp", from, ct), ">="), (await CreateParameterAsync("Timestamp", to, ct), "<"),],
                ct))
        {
            // Cancellation is checked per yielded item as well as inside the helper.
            ct.ThrowIfCancellationRequested();
            yield return (id, item, parameters);
        }
    }

    private async IAsyncEnumerable<(long Id, IAlertDatatypeItem Item, string? AlertParameters)>
        RetrieveSavedAlertDataWithIdsHelperAsync(DatatypeId datatypeId, ItemId itemId,
            IEnumerable<(IDbDataParameter Value, string Comparator)> additionalQueryParameters,
            [EnumeratorCancellation] CancellationToken ct)
    {
        IEnumerable<(IDbDataParameter Value, string Comparator)> queryParameters =
        [
            (await CreateParameterAsync(DatatypeIdFieldName, datatypeId, ct), "="), ..additionalQueryParameters
        ];

        if (itemId.IsSpecific)
        {
            // The item filter is put in front of the datatype and time conditions, so it only
            // narrows the result set.
            queryParameters =
            [
                (await CreateParameterAsync(ItemIdFieldName, itemId, ct), "="),
                ..queryParameters
            ];
        }

        await using var enumerator = RetrieveSavedAlertDataForClientWithSubscribedAppIdAsync(RetrieveAlertResultsForClientWithSubscribedAppId,
            queryParameters, ct);
        // Each yielded tuple carries the store row id together with the item rebuilt from its JSON
        // and the raw parameters string.
        await foreach (AlertAndJsonParams item in enumerator)
        {
            ct.ThrowIfCancellationRequested();
            yield return (item.Id, new DeserializedAlertDatatypeItem(item.Json, datatypeId, itemId), item.AlertParameters);
        }
    }

    /// <summary>
    /// Save the alert datatype to the DataStore.
    /// </summary>
    /// <param name="datatypeId">Datatype to save.</param>
    /// <param name="items">List of items to save.</param>
    /// <param name="ct">Cancellation token.</param>
    private async Task SaveAlertDatatypeInternalAsync(
        DatatypeId datatypeId,
        IEnumerable<(IAlertDatatypeItem Item, IAlertParameters AlertParameters)> items,
        CancellationToken ct)
    {
        // Count() walks the sequence once just for the log, and AddRecordsAsync walks it again. A
        // lazily built sequence is therefore evaluated twice.
        int count = items.Count();
        _log.Trace($"{nameof(SaveAlertDatatypeInternalAsync)}: saving {count} {datatypeId} Alert datatype item(s)");
        await AddRecordsAsync(datatypeId, items, ct);
    }

    /// <summary>
    /// Save the client and row of the alert.
    /// </summary>
    /// <param name="items">Items to save.</param>
    /// <param name="ct">Cancellation token.</param>
    private async Task SaveRequestingAlertAppIdsAsync(IEnumerable<(ItemAndAppIds<IAlertDatatypeItem>, IAlertParameters)> items, CancellationToken ct)
    {
        foreach (var (itemAndAppIds, alertParameters) in items)
        {
            ct.ThrowIfCancellationRequested();
            DataRow? resultRow;
            ((IDbDataParameter, string) AlertId, (IDbDataParameter, string) ItemId, (IDbDataParameter, string) alertParams) =
                (
                (await CreateParameterAsync("AlertId", itemAndAppIds.Item.AlertId, ct), "="),
                (await CreateParameterAsync(ItemIdFieldName, itemAndAppIds.Item.ItemId, ct), "="),
                (await CreateParameterAsync("Parameters" , JsonConvert.SerializeObject(alertParameters), ct), "=")
                );

            // get the row and the rowid
            using (DataSet? result = await _dataStore.ReadRecordByReferenceAsync(AlertResults(), new[] { AlertId, ItemId, alertParams }, ConditionalOperator.AND, ct))
            {
                // Takes the first matching row, or null when the DataSet is null or its first
                // table has no rows. Any further rows with the same AlertId, ItemId and parameters
                // are ignored, so only the first row's Id is linked to the clients.
                resultRow = result?.Tables[0].Rows.Count is not 0 and var count && result?.Tables[0].Rows[0] is not null ? result?.Tables[0].Rows[0] : null;
            }

            DataRow? alertDatatypeRow = resultRow;
            // A result row that cannot be found again is logged and skipped. The remaining items
            // are still processed, and nothing is linked to clients for the skipped one.
            if (alertDatatypeRow is null)
            {
                _log.Error(
                    $"Failed to retrieve the row for a record we inserted: {itemAndAppIds.Item.ItemId}, {itemAndAppIds.Item.AlertId}");
                continue;
            }

            // This row id is the key that links every requesting client to the stored alert
            // result.
            long rowId = alertDatatypeRow.GetIntegerField("Id");
            foreach (var clientAppId in itemAndAppIds.ClientAppIds)
            {
                ct.ThrowIfCancellationRequested();
                IDbDataParameter[] itemParams =
                {
                    await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct),
                    //below is 'long' and not 'int' because we converted the id from DataRow.GetIntegerField to long due to all data store processes using long. 
                    await CreateParameterAsync("AlertResultsRowId", rowId, DbType.Int64, ct),
                };
                int res = await _dataStore.CreateRecordByReferenceAsync(AlertRequestingAppIds(), itemParams, ct);
                // Each link insert must report exactly one row. Any other count aborts the whole
                // save, and links already written for earlier clients or items stay in place.
                if (res != 1)
                {
                    throw new DataStoreException("Failed to store client and row!");
                }
            }
        }
    }

    /// <summary>
    /// Add a request to the database
    /// </summary>
    /// <param name="request"><see cref="Torritix.TechHub.Common.CustomAlertRequestData">Request data</see></param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>
    ///     A response containing data on the status of the request
    /// </returns>
    private async Task<int> CreateCustomAlertRequestAsync(CustomAlertRequestData request, CancellationToken ct)
    {
        // Cancellation is checked before building parameters, so a cancelled call does no lookup
        // and no insert.
        ct.ThrowIfCancellationRequested();
        // look up the customAlertRequestData
        (IDbDataParameter, string)[] parameters =
        [
            (await CreateParameterAsync(ClientAppIdFieldName, request.ClientAppId, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(DatatypeIdFieldName, request.DatatypeId, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(ItemIdFieldName, request.ItemId, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(ReceivedFieldName, request.Received, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(ExpiresFieldName, request.Expires, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(DurationFieldName, request.Duration, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync("Parameters", JsonConvert.SerializeObject(request.Parameters), ct).ConfigureAwait(false), "=")
        ];

        // check to see if this request already exists
        using var result = await _dataStore.ReadRecordByReferenceAsync(CustomAlerts(), parameters, ConditionalOperator.AND, ct).ConfigureAwait(false);

        DataTable table = result.Tables[0];

        // A request only counts as already stored when exactly one row matches on every field,
        // including the serialized parameters. With zero matches, or with two or more, the code
        // goes on to insert a new row.
        if (table.Rows.Count == 1)
        {
            _log.Verbose($"RequestId {request.RequestId} already exists in the {table.TableName} table");
            return 0;
        }

        // RequestId is written here but is not part of the duplicate lookup above. Two requests
        // with identical data but different ids count as one.
        IDbDataParameter[] itemParams =
        [
            await CreateParameterAsync(ClientAppIdFieldName, request.ClientAppId, ct).ConfigureAwait(false),
            await CreateParameterAsync(DatatypeIdFieldName, request.DatatypeId, ct).ConfigureAwait(false),
            await CreateParameterAsync(ItemIdFieldName, request.ItemId, ct).ConfigureAwait(false),
            await CreateParameterAsync(RequestIdFieldName, request.RequestId, ct).ConfigureAwait(false),
            await CreateParameterAsync(ReceivedFieldName, request.Received, ct).ConfigureAwait(false),
            await CreateParameterAsync(ExpiresFieldName, request.Expires, ct).ConfigureAwait(false),
            await CreateParameterAsync(DurationFieldName, request.Duration, ct).ConfigureAwait(false),
            await CreateParameterAsync("Parameters", JsonConvert.SerializeObject(request.Parameters), ct).ConfigureAwait(false)
        ];

        try
        {
            // This returns the store's count of created rows, which the caller can tell apart from
            // the 0 used for an existing request.
            return await _dataStore.CreateRecordByReferenceAsync(CustomAlerts(), itemParams, ct).ConfigureAwait(false);
        } catch (Exception ex)
        {
            // Any store failure is logged with the request id and rethrown wrapped in a
            // DtpException, so callers see one exception type.
            _log.Error($"Failed to create a record for request {request.RequestId}").Debug(ex);
            throw new DtpException(ex);
        }
    }

    /// <summary>
    /// Add a request to the database
    /// </summary>
    /// <param name="request"><see cref="AlertSubscription">Request data</see></param>
    /// <param name="clientAppId">ClientAppId Id of the request originator</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>
    ///     A response containing data on the status of the request
    /// </returns>
    private async Task<int> CreateAlertSubscriptionRequestAsync(ClientAppId clientAppId, AlertSubscription request,
        CancellationToken ct)
    {
        // Checked before the lookup so a cancelled save does not reach the store.
        ct.ThrowIfCancellationRequested();
        // look up the to see if this record already exists
        (IDbDataParameter, string)[] parameters =
        [
            (await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(DatatypeIdFieldName, request.DatatypeId, ct).ConfigureAwait(false), "="),
            (await CreateParameterAsync(ItemIdFieldName, request.ItemId, ct).ConfigureAwait(false), "=")
        ];

        using var result = await _dataStore.ReadRecordByReferenceAsync(AlertSubscriptions(), parameters, ConditionalOperator.AND, ct).ConfigureAwait(false);

        DataTable table = result.Tables[0];

        // The duplicate check compares only client, datatype and item. Re-saving a subscription
        // with different parameters, received time or duration returns 0 and leaves the stored row
        // unchanged.
        if (table.Rows.Count == 1)
        {
            _log.Verbose($"ClientAppId {clientAppId}, datatypeId {request.DatatypeId}, itemId {request.ItemId} already existing in the {table.TableName}");
            return 0;
        }

        IDbDataParameter[] itemParams =
        [
            await CreateParameterAsync(ClientAppIdFieldName, clientAppId, ct).ConfigureAwait(false),
            await CreateParameterAsync(DatatypeIdFieldName, request.DatatypeId, ct).ConfigureAwait(false),
            await CreateParameterAsync(ItemIdFieldName, request.ItemId, ct).ConfigureAwait(false),
            // The subscription holds its parameters already serialized (JSON), so they are stored as they are.
            await CreateParameterAsync("Parameters", request.Parameters ?? string.Empty, ct).ConfigureAwait(false),
            await CreateParameterAsync(ReceivedFieldName, request.Received, ct).ConfigureAwait(false),
            await CreateParameterAsync(DurationFieldName, request.Duration, ct).ConfigureAwait(false)
        ];

        try
        {
            _log.Verbose($"ClientAppId {clientAppId}, datatypeId {request.DatatypeId}, itemId {request.ItemId} trying to create in the {table.TableName}");
            return await _dataStore.CreateRecordByReferenceAsync(AlertSubscriptions(), itemParams, ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Failures are logged with the identifying fields and rethrown wrapped in a
            // DtpException.
            _log.Error($"Failed to create a record for request ClientAppId {clientAppId}, datatypeId {request.DatatypeId}, itemId {request.ItemId}").Debug(ex);
            throw new DtpException(ex);
        }
    }

    #endregion
}
