/*
 * Maps alert records between the data store's rows and typed alert items, in both directions.
 * AddRecordsAsync turns each item and its parameters into one parameter list and writes it as a
 * record. CreateAlert rebuilds an item from a row. Both sides must agree on column encodings: a
 * missing score is stored as -1, a missing blob as an empty string, enums as integers, and the
 * collection and analysis details as Newtonsoft JSON.
 */
using System.Data;
using System.Text.Json;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// Analytics Data Manager that conforms to TechHub DataManager plugin interfaces
/// </summary>
public sealed partial class AnalyticsDataManager : BaseDataManager,
                                                   IDataManager,
                                                   IRegistrationSupport,
                                                   IStreamingSupport,
                                                   IInitializationNotificationSupport,
                                                   IDataManagement,
                                                   IDatatypeStatePersistence,
                                                   IConfigurationProfilePersistence
{
    /// <summary>Parse an alert datatype row from table result</summary>
    /// <param name="row">the data row</param>
    /// <param name="ct">CancellationToken to use for cancellation</param>
    /// <returns>the IAlert</returns>
    private async Task<IAlertDatatypeItem> CreateAlert(DataRow row, CancellationToken ct)
    {
        // The Value column is parsed only when it is non-blank, so the empty string written for a
        // missing blob reads back as null. An AlertScore of -1 becomes null, so -1 cannot be kept
        // as a real score. A PluginId that does not parse as a Guid throws DataStoreException and
        // aborts the whole read of this row.
        return new AlertDatatypeItem
                    {
                        ItemId = new ItemId(row.Field<string>("ItemId")),
                        Timestamp = await GetTimestampWithOffsetAsync(row, ct),
                        SerializedBlob = row.Field<string>("Value") is var value && value != null && !string.IsNullOrWhiteSpace(value) ? ParseByteArrayValue(value) : null,
                        FromTime = await _dataStore.ParseDateTimeDbFormatAsync(row.Field<string>("FromTime") !, ct),
                        ToTime = await _dataStore.ParseDateTimeDbFormatAsync(row.Field<string>("ToTime") !, ct),
                        AlertType = (AlertType)row.GetIntegerField("AlertType"),
                        ComputedAlertType = (ComputedAlertType)row.GetIntegerField("ComputedAlertType"),
                        AlertParameterType = (AlertParameterType)row.GetIntegerField("AlertParameterType"),
                        AlertId = new AlertId(row.Field<string>("AlertId")),
                        AlertScore = row.Field<double>("AlertScore") == -1 ? null : row.Field<double>("AlertScore"),
                        InputQuality = row.Field<double>("InputQuality"),
                        CollectionDetails = JsonConvert.DeserializeObject<IEnumerable<(DatatypeId DatatypeId, CollectionInfo? CollectionInfo)>>(row.Field<string>("CollectionDetails") !),
                        AnalysisDetails = JsonConvert.DeserializeObject<IEnumerable<(DatatypeId DatatypeId, AnalysisInfo? AnalysisInfo)>>(row.Field<string>("AnalysisDetails") !),
                        PluginId = Guid.TryParse(row.Field<string>("PluginId"), out var tempPluginId) ? tempPluginId : throw new DataStoreException("Failed to parse plugin id field"),
                        PluginVersion = new Version(row.Field<string>("PluginVersion") !)
                    };
    }

    /// <summary>
    /// Add multiple alert items into the data store
    /// </summary>
    /// <param name="datatypeId">Datatype identifier the items are associated with</param>
    /// <param name="items">List of items to add to the data store</param>
    /// <param name="ct">Cancellation Token for asynchronous calls</param> 
    public async Task<int> AddRecordsAsync(DatatypeId datatypeId, IEnumerable<(IAlertDatatypeItem, IAlertParameters?)> items, CancellationToken ct)
    {
        // Sums the counts returned by each create call, not the number of items given.
        int numAdded = 0;

        // Built once and shared by every record's parameter list, because the datatype is the same
        // for all items.
        IDbDataParameter datatypeIdParam = await CreateParameterAsync("DatatypeId", datatypeId, ct);

        foreach ((IAlertDatatypeItem item, IAlertParameters? parameters) in items)
        {
            // Checked between items. Records already written before cancellation are not rolled
            // back here.
            ct.ThrowIfCancellationRequested();

            List<IDbDataParameter> param = new() { datatypeIdParam };
            param.Add(await CreateParameterAsync("ItemId", item.ItemId, ct));
            param.Add(await CreateParameterAsync("Timestamp", item.Timestamp, ct));
            param.Add(await CreateParameterAsync("TimeZoneOffset", item.Timestamp.Offset, ct));
            // A null blob is stored as an empty string, which CreateAlert's blank check maps back
            // to null.
            param.Add(await CreateParameterAsync("Value", item.SerializedBlob != null ? Convert.ToBase64String(item.SerializedBlob) : "", ct));
            param.Add(await CreateParameterAsync("AlertId", item.AlertId, ct));
            // The enums are widened to long with an explicit Int64 type; CreateAlert casts the
            // integer fields back.
            param.Add(await CreateParameterAsync("AlertType", (long)item.AlertType, DbType.Int64, ct));
            param.Add(await CreateParameterAsync("ComputedAlertType", (long)item.ComputedAlertType, DbType.Int64, ct));
            param.Add(await CreateParameterAsync("AlertParameterType", (long)item.AlertParameterType, DbType.Int64, ct));
            // Null parameters serialize to the JSON text "null". CreateAlert does not read this
            // column back.
            param.Add(await CreateParameterAsync("Parameters", JsonConvert.SerializeObject(parameters), ct));
            // FromTime and ToTime must be set; calling .Value on a missing time throws
            // InvalidOperationException before anything is written for this item.
            param.Add(await CreateParameterAsync("FromTime", item.FromTime!.Value, ct));
            param.Add(await CreateParameterAsync("ToTime", item.ToTime!.Value, ct));
            // A missing score is stored as -1. For example, null becomes -1 here and reads back as
            // null, while 0.8 is stored unchanged.
            param.Add(await CreateParameterAsync("AlertScore", (item.AlertScore).GetValueOrDefault(-1), DbType.Double, ct));
            param.Add(await CreateParameterAsync("InputQuality", item.InputQuality, DbType.Double, ct));
            param.Add(await CreateParameterAsync("CollectionDetails", JsonConvert.SerializeObject(item.CollectionDetails), ct));
            param.Add(await CreateParameterAsync("AnalysisDetails", JsonConvert.SerializeObject(item.AnalysisDetails), ct));
            param.Add(await CreateParameterAsync("PluginId", item.PluginId, ct));
            param.Add(await CreateParameterAsync("PluginVersion", item.PluginVersion, ct));

            try
            {
                // Each item is written with its own call, so items are not batched.
                numAdded += await _dataStore.CreateRecordByReferenceAsync(AlertResults(), param, ct);
            }
            catch (Exception ex)
            {
                // Logs the datatype at error level and the exception details at debug level, then
                // wraps the exception in DtpException. Throwing ends the loop, so later items are
                // never attempted.
                _log.Error($"Failed to create a record for datatypeId {datatypeId}")
                    .Debug(ex);

                throw new DtpException(ex);
            }
        }

        // Reports the total only when every item succeeded; any failure throws instead of
        // returning a partial count.
        return numAdded;
    }
}
