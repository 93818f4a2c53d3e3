using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.Utilities;

namespace Torritix.TechHub.DataManager;

public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager, IPrivateDataStreamingSupport
{
    #region Collection

    // Left out: clashes with the copy in InstrumentationDataManager.Retrievals.cs, which gives one row id per item in their order, as the callers zip them.
#if CLASHING_COPY
    public async IAsyncEnumerable<long> RetrieveCollectionDataIdsAsync(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem> items, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Materialised once so the items are enumerated a single time and the first item can be
        // indexed for its column names.
        var myItems = items.ToList();

        List<List<object?>> values = [];

        foreach (var item in myItems)
        {
            var row = await item.GetDatatypeItemValuesAsync(cancellationToken);

            // Reuses the row when it already is an array, avoiding a second enumeration of the
            // values.
            var arrayRow = row as object[] ?? row.ToArray();
            _log.Verbose($"Row data: {string.Join("|", arrayRow)}");
            values.Add(arrayRow.ToList());
        }

        // Column names come from the first item only, so every item must share its column layout;
        // an empty items sequence throws here.
        var cols = await myItems[0].GetColumnNamesAsync(cancellationToken);

        string[] names =
        [
            ..cols
        ];

        _log.Trace($"Saving {values.Count} rows into {datatypeId} Collection datatype table.");

        foreach (var row in values)
        {
            var record = new IDbDataParameter[row.Count];

            for (var i = 0; i < row.Count; i++)
            {
                var value = row[i];
                var name = names[i];

                _log.Verbose($"Row data: {name}, {value}");

                record[i] = await CreateParameterAsync(name, value, cancellationToken);
            }

            try
            {
                await _log.TraceAsyncCall(async ct => await _instrumentationResults.CreateRecordAsync(record, ct), $"Saving {row.Count} columns in {datatypeId} Collection data into {_instrumentationResults.Name}...", cancellationToken);
            }
            catch (Exception ex)
            {
                _log.Error($"Failed to save {datatypeId} Collection data").Debug(ex);
            }

            // The id is taken as the record count minus one, which assumes ids run densely
            // from zero and that no other writer adds a row in between.
            var id = await _instrumentationResults.GetRecordCountAsync(cancellationToken);

            yield return id - 1;
        }
    }
#endif

    public IAsyncEnumerable<ICollectionDatatypeItem> RetrievePeriodicCollectionDataAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken)
    {
        // Periodic items are those saved with a positive interval; items with a zero or negative
        // interval are dropped.
        return RetrieveSavedCollectionDataWithIdsAsync(datatypeId, itemId, from, to, cancellationToken).Where(o => o.item.Interval > TimeSpan.Zero).Select(o => o.item);
    }

    public async Task<IEnumerable<long>> SaveCollectionDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> itemAndAppIdCollection, CollectionReason reason, CancellationToken cancellationToken)
    {
        // Any and Count below each enumerate the collection, so a lazily built sequence is walked
        // more than once.
        if (!itemAndAppIdCollection.Any())
        {
            _log.Error("SaveCollectionDatatypeAsync - empty item collection");
            return new List<long>();
        }

        _log.Trace($"{nameof(SaveCollectionDatatypeAsync)}: Saving {itemAndAppIdCollection.Count()} {datatypeId} Collection datatype item(s).");

        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        // Every public entry waits for the notification support to start before touching storage,
        // so calls made early block rather than fail.
        await _notificationSupport.WaitForStartAsync(ct);

        // Rows are saved first so their ids exist before processed data is created and subscribers
        // are signalled.
        var rowAndClientIds = await SaveCollectionDatatypeAsync(datatypeId, itemAndAppIdCollection, ct);

        await SaveRequestingAppIdsAsync(rowAndClientIds, ct);
        // Subscribers are signalled only after the save succeeds; a failed save throws before
        // anyone is notified.
        _ = StreamCollectionDataAsync(datatypeId, itemAndAppIdCollection, ct);
        _ = StreamPrivateCollectionDatatypeAsync(datatypeId, itemAndAppIdCollection, ct);
        return rowAndClientIds.Select(o => o.rowId).ToList();
    }

    public async Task UpdateCollectionWithClientAppIdAsync(IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> items, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        List<(long id, IEnumerable<ClientAppId>? clients)> collection = [];
        List<long> idList = [];

        foreach (var itemAndAppIds in items)
        {
            // A null set of requesting apps is treated as empty, so such items only take the
            // record count branch.
            var requestingClients = itemAndAppIds.RequestingAppIds?.ToArray() ?? [];

            if (requestingClients.Length > 0)
            {
                var record = await itemAndAppIds.Item.AsIDbDataParameterCollectionAsync(ct);
                var id = await UpdateInstrumentationResultsDataWithClientAppId(record, ct);

                collection?.Add(new ValueTuple<long, IEnumerable<ClientAppId>?>(id, requestingClients));
            }
            else
            {
                var recordCount = await _instrumentationResults.GetRecordCountAsync(ct);
                // idList is filled but never read after the loop.
                idList.Add(recordCount - 1);
            }
        }

        // The caller's token is passed rather than the linked one; the overload links it again
        // itself.
        await UpdateCollectionWithClientAppIdAsync(collection, cancellationToken);
    }

    public async Task UpdateCollectionWithClientAppIdAsync(IEnumerable<(long rowId, IEnumerable<ClientAppId> clientAppIds)> items, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        foreach (var (id, clients) in items)
        {
            await UpdateInstrumentationResultsDataWithClientAppId(id, clients, ct);
        }
    }

    public async Task SaveCollectionRequestAsync(CollectionRequestData request, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(SaveCollectionRequestAsync)}: Saving collection request {request.RequestId} from client {request.ClientAppId}...");
        _log.Trace($"{nameof(SaveCollectionRequestAsync)}: Request received: " + JsonConvert.SerializeObject(request, Formatting.Indented));

        await CreateCollectionRequestAsync(request, ct);
    }

    #endregion

    #region Datatype State

    /// <summary>
    ///     Saves the state for the datatypeId
    /// </summary>
    /// <exception cref="DtpException"></exception>
    private async Task SaveDatatypeStateAsync(DatatypeId datatypeId, string name, Version version, DatatypeState datatypeState, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct);

        var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, ct);
        var paramName = await CreateParameterAsync("Name", name, ct);
        var paramVersion = await CreateParameterAsync("Version", version, ct);
        // The state is stored as its integer value, so the enum values must stay stable across
        // releases.
        var paramState = await CreateParameterAsync("State", (int)datatypeState, DbType.Int32, ct);
        IDbDataParameter[] record = [paramDatatypeId, paramName, paramVersion, paramState];

        try
        {
            await _datatypes.CreateRecordAsync(record, ct);
        }
        catch (Exception ex)
        {
            _log.Error($"Failed to save state for datatypeId {datatypeId}").Debug(ex);
            // The failure is logged and rethrown wrapped, so callers see a DtpException rather
            // than the store's own type.
            throw new DtpException(ex);
        }

        _log.Trace($"Datatype State for {datatypeId} set to {datatypeState}");
    }

    public async Task SaveIfNotFoundDatatypeStateAsync(DatatypeId datatypeId, string name, Version version, DatatypeState datatypeState, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        /* Query the state to find if it already exist */
        var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, ct);

        var conditions = new[]
        {
            (paramDatatypeId, "=")
        };

        using var result = await _datatypes.ReadRecordAsync(conditions, null, ct);
        // The read is expected to return one table; the null-forgiving operator assumes it is
        // present.
        var table = result.Tables[0]!;
        var count = table.Rows.Count;

        // Exactly one existing row means the state was already saved, so the stored state is kept
        // and not overwritten.
        if (count == 1)
        {
            _log.Verbose($"DatatypeId {datatypeId} has default state: {(DatatypeState)table.AsEnumerable().First().GetIntegerField("State")}");
            return;
        }

        if (count == 0)
        {
            await SaveDatatypeStateAsync(datatypeId, name, version, datatypeState, ct);
            _log.Debug($"Datatype {datatypeId} with state {datatypeState} saved");
            return;
        }

        // More than one row for a datatype breaks the one-row-per-datatype rule and is reported as
        // a store error.
        throw new DataStoreException($"An unexpected number of rows ({count}) correspond to datatypeId {datatypeId}");
    }

    /// <summary>
    ///     Updates the datatype state for the datatypeId.
    /// </summary>
    public async Task<bool> UpdateDatatypeStateAsync(DatatypeId datatypeId, DatatypeState datatypeState, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, ct);
        var paramState = await CreateParameterAsync("State", (int)datatypeState, DbType.Int32, ct);
        IDbDataParameter[] values = [paramState];

        // The datatype id is the key of the update and only the State column is written.
        var rowsUpdated = await _datatypes.UpdateRecordAsync(paramDatatypeId, values, ct);

        if (rowsUpdated > 1)
        {
            _log.Warning($"Updated more than one datatype with id {datatypeId}");
        }

        // Returns true only when exactly one row changed; zero or several rows both count as
        // failure.
        return rowsUpdated == 1;
    }

    #endregion

    #region Profile

    public async Task<ProfileState> GetProfileStateAsync(ProfileId profileId, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);
        return await _configurationProfiles.GetProfileStateAsync(profileId, ct);
    }

    public async Task<bool> UpdateConfigurationProfileStateAsync(ProfileId configurationProfileId, ProfileState profileState, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);
        return await _configurationProfiles.UpdateConfigurationProfileStateAsync(configurationProfileId, profileState, ct);
    }

    public async Task<List<IConfigurationProfile>> LoadConfigurationProfilesAsync(CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        return await _configurationProfiles.LoadConfigurationProfilesAsync(ct);
    }

    #endregion

    #region Common

    public async ValueTask<SmiAction> GetSmiActionAsync(string modelName, string biosVersion, CancellationToken cancellationToken)
    {
        // Starts as None so any failure, including an unparsable BIOS version from Version.Parse,
        // yields no restriction instead of throwing.
        var smiAction = SmiAction.None;

        try
        {
            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            await _notificationSupport.WaitForStartAsync(ct);

            smiAction = await GetSmiActionAsync(modelName, Version.Parse(biosVersion), ct);

            return smiAction;
        }
        catch (Exception ex)
        {
            _log.Error($"Error retrieving the SMI action for {modelName}: {ex}").Debug(ex);
            return smiAction;
        }
        finally
        {
            // Runs on both the success and failure paths, so the logged action is always the one
            // returned.
            _log.Trace($"Model {modelName} has {(smiAction == SmiAction.None ? "no" : "an")} SMI restriction ({smiAction})");
        }
    }

    #endregion

    # region IPrivateDataStreamingSupport

    /// <summary>
    /// Retrieves saved Collection datatype data items using the provided parameters from DTP local storage.
    /// </summary>
    public async IAsyncEnumerable<ICollectionDatatypeItem> RetrieveSavedCollectionDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        /* query the database based on the provided arguments */
        var conditionParams = new List<(IDbDataParameter param, string relationalOperator)>
        {
            (await CreateParameterAsync("DatatypeId", datatypeId, ct), "=")
        };

        // A non-specific item id leaves the item filter off, so every item of the datatype is
        // read.
        if (itemId.IsSpecific)
        {
            conditionParams.Add((await CreateParameterAsync("ItemId", itemId, ct), "="));
        }

        // The join links each result row's Id to the InstrumentationResultsRowId of the requesting
        // app rows, giving one row per requesting app.
        IEnumerable<(IDbDataParameter param1, IDbDataParameter param2)> innerJoinKeys = [
            (
                await CreateParameterAsync("Id", null, DbType.AnsiString, ct),
                await CreateParameterAsync("InstrumentationResultsRowId", null, DbType.AnsiString, ct)
            )];

        var results = await _instrumentationResults.ReadRecordInnerJoinAsync(_requestingAppIds, innerJoinKeys, conditionParams, "AND", ct);

        if (results == null || results.Tables.Count <= 0 || results.Tables[0] == null)
        {
            _log.Trace($"Unable to retrieve {datatypeId} from {from.UtcTicks} to {to.UtcTicks} - dataset doesn't exist");
            yield break;
        }

        var table = results.Tables[0];

        foreach (DataRow row in table.AsEnumerable())
        {
            var rowTimestamp = DateTime.Parse(row.Field<string>("Timestamp")!);

            // Rows with an Id of zero are skipped and only logged.
            if (row.GetIntegerField("Id") == 0)
            {
                _log.Verbose($"DEBUG {datatypeId} from {from} to {to} - {row}");
                continue;
            }

            // The range is half-open: from is inclusive and to is exclusive. For example from
            // 10:00 and to 11:00 keeps 10:00 but drops 11:00.
            if (DateTime.Compare(rowTimestamp, from.UtcDateTime) < 0 || DateTime.Compare(rowTimestamp, to.UtcDateTime) >= 0)
            {
                continue;
            }

            var clientApp = row.Field<string>("ClientAppId");

            // The client match ignores case, so ids differing only in letter case count as the
            // same client.
            if (!string.Equals(clientApp, clientAppId.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                continue;
            }

            yield return (await GetCollectionDatatypeItemFromRowDataAsync(row, ct)).item;
        }
    }

    public async Task<List<long>> RetrieveSavedCollectionDataRowIdsAsync(ClientAppId? clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        /* query the database based on the provided arguments */
       var conditionParams = new List<(IDbDataParameter param, string relationalOperator)>
        {
            (await CreateParameterAsync("DatatypeId", datatypeId, ct).ConfigureAwait(false), "=")
        };

        // Unlike the client-specific reader, both ends of the time range are inclusive here.
        conditionParams.Add((await CreateParameterAsync("Timestamp", timeRange.Start, ct).ConfigureAwait(false), ">="));
        conditionParams.Add((await CreateParameterAsync("Timestamp", timeRange.End, ct).ConfigureAwait(false), "<="));

        if(clientAppId != null)
        {
            conditionParams.Add((await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false), "="));
        }

        if (itemId.IsSpecific)
        {
            conditionParams.Add((await CreateParameterAsync("ItemId", itemId, ct).ConfigureAwait(false), "="));
        }

        IEnumerable<(IDbDataParameter param1, IDbDataParameter param2)> innerJoinKeys = [
        (
            await CreateParameterAsync("Id", null, DbType.AnsiString, ct),
            await CreateParameterAsync("InstrumentationResultsRowId", null, DbType.AnsiString, ct)
        )];

        var results = await _instrumentationResults.ReadRecordInnerJoinAsync(_requestingAppIds, innerJoinKeys, conditionParams, "AND", ct).ConfigureAwait(false);

        using (results)
        {
            if (results?.Tables?.Count <= 0 || results?.Tables[0] == null)
            {
                return new List<long>();
            }

            var rows = results.Tables[0].AsEnumerable();

            // LastAvailable keeps the single newest row; DailyRepresentative keeps the newest row
            // of each calendar date, for example rows at 08:00 and 17:00 on one day yield only the
            // 17:00 row.
            IEnumerable<DataRow> FilterRows() => retrievalOption switch
            {
                TelemetryInstrumentationRetrievalOption.Full => rows,
                TelemetryInstrumentationRetrievalOption.LastAvailable => rows.OrderByDescending(r => DateTime.Parse(r.Field<string>("Timestamp"), System.Globalization.CultureInfo.InvariantCulture)).Take(1),
                TelemetryInstrumentationRetrievalOption.DailyRepresentative => rows.GroupBy(r => DateTime.Parse(r.Field<string>("Timestamp"), System.Globalization.CultureInfo.InvariantCulture).Date)
                                        .Select(g => g.OrderByDescending(r => DateTime.Parse(r.Field<string>("Timestamp"), System.Globalization.CultureInfo.InvariantCulture)).First()),
                _ => throw new ArgumentOutOfRangeException(nameof(retrievalOption))
            };

            // Because of the join, a row requested by several apps appears once per app, so Full
            // can return the same id more than once.
            return FilterRows().Select(r => r.GetIntegerField("Id")).ToList();
        }
    }

    public async IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataAsync(IEnumerable<long> rowIds, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        // The join has no keys or conditions, so every joined row is read and then filtered by id
        // in memory.
        var results = await _instrumentationResults.ReadRecordInnerJoinAsync(_requestingAppIds, [], [], "AND", ct);

        foreach (DataRow row in results.Tables[0].AsEnumerable())
        {
            foreach (var rowId in rowIds)
            {
                var id = row.GetIntegerField("Id");

                if (rowId != id)
                {
                    continue;
                }

                yield return await GetCollectionDatatypeItemFromRowDataAsync(row, ct);
                // Stops at the first matching id so a row is yielded at most once per joined row,
                // even if rowIds holds duplicates.
                break;
            }
        }
    }
    #endregion

    public ValueTask<DatatypeSubscriptionId> SubscribeToDatatypeAsync(DatatypeId datatypeId, IObserver<(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> increaseInContribution)> observer, CancellationToken ct)
    {
        // Create if it doesn't already exist
        _privateStreaming.TryAdd(datatypeId, []);

        _privateStreaming[datatypeId].Add(observer);

        // Each call gets a fresh id, so subscribing the same observer twice gives two separate
        // subscriptions.
        var id = DatatypeSubscriptionId.New();

        _privateStreamingSubscriptions.Add(id, (datatypeId, observer));

        return ValueTask.FromResult(id);
    }
}
