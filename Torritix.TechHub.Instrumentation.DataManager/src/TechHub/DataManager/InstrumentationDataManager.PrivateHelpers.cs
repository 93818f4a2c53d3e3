using System.Data;
using System.Reflection;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Newtonsoft.Json;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

namespace Torritix.TechHub.DataManager;

/// <summary>
/// InstrumentationDataManager plugin - handles access to the instrumentation data.
/// </summary>
public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager, IPrivateDataStreamingSupport
{
    /// <summary>
    /// Stream collection data to interested observers.
    /// </summary>
    /// <param name="datatypeId">datatypeId</param>
    /// <param name="itemAndAppIdCollection">An enumerable of items to store with their collection ids</param>
    private Task StreamCollectionDataAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> itemAndAppIdCollection,CancellationToken ct)
    {
        return Task.Run(async () =>
        {

            // Items are grouped by ItemId so observers get one entry per item id with all its
            // values. The app ids are dropped from this public stream.
            var cdItems = itemAndAppIdCollection.GroupBy(x => x.Item.ItemId, x => x, (itemId, items) =>
                (itemId, items.Select(x => x.Item).Cast<IDatatypeItem>()));

            await StreamDataAsync(datatypeId, cdItems, ct);
        }, ct);
    }

    /// <summary>
    /// Stream private collection datatype to any interested observers.
    /// </summary>
    /// <param name="datatypeId">datatype Id</param>
    /// <param name="itemAndAppIdCollection">items and its requesting app ids to stream</param>
    private Task StreamPrivateCollectionDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> itemAndAppIdCollection, CancellationToken ct)
    {
        // With no private observers registered for this datatype, nothing is queued.
        if (_privateStreaming.TryGetValue(datatypeId, out var observers) == false)
            return Task.CompletedTask;

        return Task.Run(() =>
        {
            _log.Verbose($"Streaming private data for datatype {datatypeId}");
            foreach (var observer in observers)
            {
                // Private observers receive the items together with their requesting app ids,
                // unlike the public stream.
                observer.OnNext((datatypeId, itemAndAppIdCollection));
            }
        }, ct);
    }

    /// <summary>
    /// Store the items passed in
    /// </summary>
    /// <param name="datatypeId">datatypeId</param>
    /// <param name="items">Items to store along with its client app ids</param>
    /// <param name="ct">Cancellation token</param>
    /// <exception cref="DataStoreException"></exception>
    private async Task<List<(long rowId, IEnumerable<ClientAppId> clientAppIds)>> SaveCollectionDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> items, CancellationToken ct)
    {
        var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, ct);
        var connection = await _instrumentationResults!.GetTransactionalConnectionFactory().CreateAsync();
        var rowIdAndClientAppIds = new List<(long rowId, IEnumerable<ClientAppId> clientAppIds)>();
        try
        {
            foreach (var (item, clientAppIds) in items)
            {
                var parameters = new List<IDbDataParameter>
                {
                    paramDatatypeId,
                    await CreateParameterAsync("ItemId", item.ItemId, ct),
                    await CreateParameterAsync("Timestamp", item.Timestamp, ct),
                    await CreateParameterAsync("TimeZoneOffset", item.Timestamp.Offset, ct),
                    await CreateParameterAsync("Value", item.SerializedBlob, ct),
                    await CreateParameterAsync("Interval", item.Interval, DbType.Time, ct),
                    await CreateParameterAsync("CollectionId", item.CollectionId, ct),
                    await CreateParameterAsync("PluginId", item.PluginId, ct),
                    await CreateParameterAsync("PluginVersion", item.PluginVersion, ct)
                };

                
                var rowId = await _instrumentationResults.CreateRecordAndReturnRowIdAsync(parameters, connection, ct);
                // The row id ties each stored result to its requesting apps, which
                // SaveRequestingAppIdsAsync writes afterwards.
                rowIdAndClientAppIds.Add((rowId, clientAppIds));
            }
            // All items commit together. One failing insert rolls back every row of the batch, so
            // no row ids are returned for a partly stored batch.
            await connection.CommitAsync();
            return rowIdAndClientAppIds;
        }
        catch (Exception e)
        {
            await connection.RollbackAsync();
            var msg = $"Failed to add {datatypeId} datatype items records";
            _log.Error(msg).Debug(e);
            throw new DataStoreException(msg, e);
        }
        finally
        {
            await connection.DisposeAsync();
        }
    }

    /// <summary>
    /// Save the requesting app ids to the Instrumentation.Results table.
    /// </summary>
    /// <param name="items">Corresponding record to requesting app ids</param>
    /// <param name="ct">Cancellationtoken.</param>
    private async Task SaveRequestingAppIdsAsync(List<(long rowId, IEnumerable<ClientAppId> clientAppIds)> items, CancellationToken ct)
    {
        var connection = await _requestingAppIds!.GetTransactionalConnectionFactory().CreateAsync();
        try
        {
            foreach (var (rowId, clientAppIds) in items)
            {
                foreach (var clientAppId in clientAppIds)
                {
                    var parameters = new 
                    [] {
                        await CreateParameterAsync("ClientAppId", clientAppId, ct),
                        await CreateParameterAsync("InstrumentationResultsRowId", rowId,DbType.Int64, ct)
                        };
                    // Each insert must affect exactly one record. Any other count aborts and rolls
                    // back the whole batch of app ids.
                    if (await _requestingAppIds.CreateRecordAsync(parameters, connection, ct) != 1)
                    {
                        throw new DataStoreException("Failed to store client and row!");
                    }
                }
            }

            await connection.CommitAsync();
        }
        catch (Exception e)
        {
            await connection.RollbackAsync();
            _log.Error(e, "SaveRequestingAppIdsAsync: failed to commit the creation of records");
        }
        finally
        {
            await connection.DisposeAsync();
        }
    }

    /// <summary>
    /// Links the stored result row to the client app ids that requested it.
    /// </summary>
    private async Task UpdateInstrumentationResultsDataWithClientAppId(long rowId, IEnumerable<ClientAppId> clientAppIds, CancellationToken ct)
    {
        await SaveRequestingAppIdsAsync([(rowId, clientAppIds)], ct);
    }

    /// <summary>
    /// The row id of the stored result whose columns hold the record's values. The record's
    /// parameters are made again through the data store, as those of the saved row were.
    /// </summary>
    /// <exception cref="DataStoreException">No stored result holds the record's values.</exception>
    private async Task<long> UpdateInstrumentationResultsDataWithClientAppId(IEnumerable<IDbDataParameter> record, CancellationToken ct)
    {
        var conditions = new List<(IDbDataParameter, string)>();
        foreach (var parameter in record)
        {
            conditions.Add((await CreateParameterAsync(parameter.ParameterName, parameter.Value, parameter.DbType, ct), DataTableManager.EqualityOperator));
        }

        using var dataSet = await _instrumentationResults!.ReadRecordAsync(conditions, DataTableManager.LogicalOperatorAnd, ct);
        var row = dataSet.Tables.Count == 0 ? null : dataSet.Tables[0].AsEnumerable().LastOrDefault();

        return row?.GetLongField("Id")
            ?? throw new DataStoreException($"No stored result holds {string.Join(", ", record.Select(p => $"{p.ParameterName} {p.Value}"))}");
    }

    private async ValueTask<SmiAction> GetSmiActionAsync(string modelName, Version biosVersion, CancellationToken ct)
    {
        var dataTable = await GetSmiPolicyTableAsync(modelName, ct);
        if (dataTable == null) return SmiAction.None;

        var smiActIndex = dataTable.Columns.IndexOf("SmiAction");
        var biosVerIndex = dataTable.Columns.IndexOf("BiosVersion");
        var result = SmiAction.None;

        foreach (DataRow r in dataTable.Rows)
        {
            ct.ThrowIfCancellationRequested();

            try
            {
                var found = MatchRow(biosVersion, Enum.Parse<SmiAction>(r.Field<string>(smiActIndex) ?? string.Empty), (r.Field<string>(biosVerIndex) ?? string.Empty).Trim());

                if (!found.HasValue) continue;

                // Restrictiveness runs None < SuppressOnce < Suppress, so a later row replaces the
                // result only when it is stricter. Row order in the table never changes the
                // outcome.
                if (result == SmiAction.None || (result == SmiAction.SuppressOnce && found.Value == SmiAction.Suppress))
                {
                    result = found.Value;
                    // Suppress is the strictest action, so no later row can change the result and
                    // the remaining rows are skipped.
                    if (result == SmiAction.Suppress) return result; // It cannot get any more restrictive than this!
                }
            }
            catch (Exception e)
            {
                _log.Error($"Error parsing an SMI action policy for {modelName}. (ex)").Debug(e);
            }
        }

        return result;
    }

    private async Task<DataTable?> GetSmiPolicyTableAsync(string modelName, CancellationToken ct)
    {
        var modelColumnParameter = await CreateParameterAsync("Model", modelName, ct);

        (IDbDataParameter, string)[] parameters = { new (modelColumnParameter, "=") };
        _log.Trace($"Restoring restrictions for {modelName}...");
        using var dataSet = await _collectionSmiPolicies!.ReadRecordAsync(parameters, null, ct);

        // Anything other than exactly one result table is treated as no policy for the model, as
        // is a table with no rows.
        if (dataSet?.Tables?.Count != 1) return null;

        var dataTable = dataSet.Tables[0];

        return dataTable?.Rows?.Count > 0 ? dataTable : null;
    }

    internal static SmiAction? MatchRow(Version biosVersion, SmiAction rowSmiAction, string rowBiosVersionAsString)
    {
        // "*" matches every firmware version.
        if (rowBiosVersionAsString == "*") return rowSmiAction;

        var ltComparison = false;
        // A leading "<" means the policy applies only to versions strictly below the given one.
        // For example, "<1.5" matches 1.4.9 but not 1.5 or 1.5.0.1.
        if (rowBiosVersionAsString.StartsWith("<") is true)
        {
            rowBiosVersionAsString = rowBiosVersionAsString.Substring(1);
            ltComparison = true;
        }

        // Throws on an empty or malformed string; GetSmiActionAsync catches this per row.
        var rowBiosVersion = Version.Parse(rowBiosVersionAsString);

        if (ltComparison)
        {
            if (biosVersion >= rowBiosVersion)
                return default;

            return rowSmiAction;
        }
        else // Exact match required
        {
            // Version equality compares every component, so 1.5 does not equal 1.5.0. An undefined
            // component is -1 and a defined 0 is not.
            if (biosVersion != rowBiosVersion) return default;

            return rowSmiAction;
        }
    }

    // Left out: clashes with the override in GalveVex/DataManager/InstrumentationDataManager.cs, which BaseDataManager's abstract PeriodicCleanupAsync calls.
#if CLASHING_COPY
    /// <summary>
    /// Waits until the data manager has started, retrying while it is not ready
    /// </summary>
    /// <param name="ct"></param>
    private async Task PeriodicCleanupAsync(CancellationToken ct)
    {
        while (true)
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                // DtpException means the manager is not started yet, so the wait is retried until
                // it succeeds or the token is cancelled.
                await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            }
            catch (DtpException e)
            {
                _log.Info($"{nameof(InstrumentationDataManager)} not ready for cleanup: {e}");
                continue; // Not ready for these jobs
            }

            break;
        }
    }
#endif

    private async Task<CollectionSmiPolicies?> GetCollectionSmiPoliciesAsync(CancellationToken ct)
    {
        var policiesFromBuiltInTask = GetCollectionSmiPoliciesFromBuiltInAsync(ct);
        // The persisted read is synchronous, so it runs on the calling thread before the built-in
        // read is awaited.
        var policiesFromPersistedTask = Task.FromResult(GetCollectionSmiPoliciesFromPersisted());

        var policiesArray = await Task.WhenAll(policiesFromBuiltInTask, policiesFromPersistedTask);

        // The built-in list wins only when there is no persisted list or its TimeStamp sorts
        // ordinally after the persisted one. On equal stamps the persisted list is kept. Ordinal
        // order matches time order only while both stamps share a fixed-width format.
        return policiesArray[1] == null || (policiesArray[0] != null && string.CompareOrdinal(policiesArray[0].TimeStamp, policiesArray[1].TimeStamp) > 0)
            ? policiesArray[0] : policiesArray[1];
    }

    private async Task<CollectionSmiPolicies> GetCollectionSmiPoliciesFromBuiltInAsync(CancellationToken ct)
    {
        try
        {
            return JsonConvert.DeserializeObject<CollectionSmiPolicies>(
                await ReadTextAndDisposeAsync(_assemblyResourceHelper.GetStream(Assembly.GetExecutingAssembly(), "throttle_list.json"), ct));
        }
        catch (Exception e)
        {
            _log.Error(e, "Cannot retrieve the builtin policies.");
            // A missing or unreadable resource yields null. The persisted list is then returned,
            // or null when there is none.
            return null;
        }
    }

    internal static async Task<string?> ReadTextAndDisposeAsync(Stream stream, CancellationToken ct)
    {
        using var reader = new StreamReader(stream);
        return await reader.ReadToEndAsync(ct);
    }

    /// <summary>
    /// Reads the persisted collection SMI policies, restoring a past configuration when a new data store was created
    /// </summary>
    private CollectionSmiPolicies? GetCollectionSmiPoliciesFromPersisted()
    {
        // The ConfigurationManager is created and passed in the same way for the current file and
        // for a restored past one.
        var bak = new ConfigurationManager(_log);

        var policies = PopulateCollectionSmiPoliciesTable(bak);
        if (policies != null) return policies;

        // A past configuration is restored only when the data store was freshly created. Otherwise
        // a missing file simply means there is no persisted list.
        if (_dataStoreProvider.IsNewDataStore == false)
        {
            return default;
        }

        _log.Info("New data storage was created and there's no current config file. Intending to restore a past one.");
        if (bak.TryRestoreLast() == false)
        {
            return default;
        }

        return PopulateCollectionSmiPoliciesTable(bak);
    }

    internal static CollectionSmiPolicies? PopulateCollectionSmiPoliciesTable(ConfigurationManager cfg)
    {
        if (cfg.Exists() == false)
        {
            return default;
        }

        // The file is archived when this method exits, whether deserialization succeeds or throws.
        // A given file is read only once.
        using var _ = new global::Torritix.TechHub.Sdk.Common.Disposable(() => cfg.Archive());
        return JsonConvert.DeserializeObject<CollectionSmiPolicies>(cfg.GetVerifiedJson());
    }
}
