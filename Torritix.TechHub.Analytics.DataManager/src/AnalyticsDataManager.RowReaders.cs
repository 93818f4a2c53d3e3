namespace Torritix.TechHub.Analytics.DataManager;

using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

using Newtonsoft.Json;

/// <summary>
/// Data manager plugin
/// </summary>
public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
{
    /// <summary>
    /// Streams the triggered alerts for one datatype between two times, pairing each rebuilt item
    /// with its alert id.
    /// </summary>
    private async IAsyncEnumerable<(IAlertDatatypeItem Item, string AlertId)> InternalGetAlertsAsync(
        DatatypeId datatypeId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        [EnumeratorCancellation] CancellationToken ct)
    {
        List<(IDbDataParameter Parameter, string Operator)> queryList = [];

        // Datatype Id is a mandatory parameter.
        queryList.Add(
            (await this.CreateParameterAsync("DatatypeId", datatypeId, ct), "="));

        // Always filter by timestamp.
        queryList.Add(
            (await this.CreateParameterAsync(
                 "FromTime",
                 fromTime.ToUniversalTime(),
                 ct), ">="));
        queryList.Add(
            (await this.CreateParameterAsync(
                 "ToTime",
                 toTime.ToUniversalTime(),
                 ct), "<="));

        // Limits the read to rows whose alert type is stored as 1.
        queryList.Add(
            (await this.CreateParameterAsync(
                 "AlertType",
                 1L,
                 DbType.Int64,
                 ct),
             "="));
        // The list is copied to an array because the data store read takes the parameters as an
        // array.
        var queryParameters = queryList.ToArray();

        queryList = null;

        // All conditions are joined with AND, so a row must match the datatype, fall inside the
        // window with both ends included, and have the alert type.
        using var dataSet = await this._dataStore.ReadRecordByReferenceAsync(
            this.AlertResults(),
            queryParameters,
            "AND",
            ct);

        var table = dataSet.Tables[0];

        // Stops on a missing table, on zero rows or on a null first row, so an empty result yields
        // nothing instead of failing.
        if (table?.Rows?.Count is null or 0 || table.Rows[0] is null)
        {
            yield break;
        }

        foreach (var row in table.AsEnumerable())
        {
            // Cancellation is checked between rows, so a long result can be stopped partway
            // through.
            ct.ThrowIfCancellationRequested();

            var item = await this.CreateAlertDatatypeItemAsync(row, ct);

            // The alert id returned with each item is read from the "AlertId" column of the
            // same row.
            yield return (item, row.Field<string>("AlertId")!);
        }
    }

    private async Task<IAnalysisDatatypeItem> CreateAnalysisDatatypeItemAsync(
        DataRow row,
        CancellationToken ct)
    {
        var item = new AnalysisDatatypeItem
        {
            ItemId = new ItemId(row.Field<string>("ItemId")!),

            Timestamp = await this.GetTimestampWithOffsetAsync(row, ct),

            SerializedBlob = row.Field<string>("Value")! is var encodedValue &&
                             !string.IsNullOrWhiteSpace(encodedValue)
                ? ParseByteArrayValue(encodedValue!)
                : null,

            FromTime = await this._dataStore.ParseDateTimeDbFormatAsync(row.Field<string>("FromTime")!, ct),

            ToTime = await this._dataStore.ParseDateTimeDbFormatAsync(row.Field<string>("ToTime")!, ct),

            AnalysisType = (AnalysisType)row.GetIntegerField("AnalysisType"),

            AnalysisId = new AnalysisId(row.Field<string>("AnalysisId")!),

            // A stored score of -1 marks "no score" and comes back as null; any other value is kept as
            // is.
            AnalysisScore = row.Field<double>("AnalysisScore") is var d && d != -1 ? d : null,
        };

        item.InputQuality = row.Field<double>("InputQuality");

        item.CollectionDetails =
            JsonConvert.DeserializeObject<IEnumerable<(DatatypeId DatatypeId, CollectionInfo CollectionInfo)>>(
                row.Field<string>("CollectionDetails")!);

        // A plugin id that is not a valid Guid aborts building the whole item with a data store
        // exception.
        if (!Guid.TryParse(row.Field<string>("PluginId"), out var pluginId))
        {
            throw new DataStoreException("Failed to parse plugin id field");
        }

        item.PluginId = pluginId;
        item.PluginVersion = new Version(row.Field<string>("PluginVersion") !);

        return item;
    }

    // Left out: clashes with the public LoadCustomAlertRequestsAsync in AnalyticsDataManager.Alerts.cs, which IDataManager names; this copy reads an AlertParameterType column that the CustomAlerts table lacks.
#if CLASHING_COPY
    private async Task<IEnumerable<CustomAlertRequestData>> LoadCustomAlertRequestsAsync(
        CancellationToken cancellationToken)
    {
        using CancellationTokenSource tokenSource = this.LinkToken(cancellationToken);

        CancellationToken ct = tokenSource.Token;

        // Waits for notification support to start before reading, so restored requests are not
        // loaded ahead of it.
        await this._notificationSupport.WaitForStartAsync(ct);

        this._log.Trace("LoadCustomAlertRequestsAsync: Restoring custom alert requests...");

        // Only requests whose expiry is still later than the current UTC time are restored;
        // expired rows are never read.
        var expiresAfter = await this.CreateParameterAsync(
            "Expires",
            DateTimeOffset.UtcNow,
            ct);

        (IDbDataParameter Parameter, string Operator)[] queryParameters =
        {
            (expiresAfter, ">"),
        };

        using var dataSet = await this._dataStore.ReadRecordByReferenceAsync(
            this.CustomAlerts(),
            queryParameters,
            null,
            ct);

        // A missing data set or table gives an empty list rather than an exception.
        var rows = dataSet?.Tables?[0]?.AsEnumerable();

        if (rows is null)
        {
            return Enumerable.Empty<CustomAlertRequestData>();
        }

        var result = new List<CustomAlertRequestData>();

        foreach (var row in rows)
        {
            ct.ThrowIfCancellationRequested();

            // Each row is rebuilt on its own, so one bad row is logged and dropped while the other
            // requests are still restored.
            try
            {
                var clientAppId = new ClientAppId(row.Field<string>("ClientAppId")!);
                var datatypeId = new DatatypeId(row.Field<string>("DatatypeId")!);
                var itemId = ItemIdFromString(row.Field<string>("ItemId")!);
                var parameters = row.Field<string>("Parameters")!;
                var requestId = new CustomAlertRequestId(row.Field<string>("RequestId")!);
                var received = await this._dataStore.ParseDateTimeDbFormatAsync(
                    row.Field<string>("Received")!,
                    ct);

                // A duration that cannot be parsed throws here, and the catch below logs it and
                // skips only this row.
                if (!TimeSpan.TryParse(row.Field<string>("Duration"), out var duration))
                {
                    throw new ArgumentException(
                        $"Failed to parse column \"Duration\" while loading a custom alert request");
                }

                var alertParameterType = row.Field<AlertParameterType>(nameof(AlertParameterType));

                var requestData = CustomAlertRequestData.Create(
                    clientAppId,
                    datatypeId,
                    itemId,
                    parameters,
                    requestId,
                    received,
                    duration,
                    alertParameterType);

                this._log.Trace("Reconstructed request details: " + JsonConvert.SerializeObject(requestData, Formatting.Indented));

                result.Add(requestData);
            }
            catch (Exception ex)
            {
                this._log.Error(ex, "Failed to reconstruct a CustomAlertRequestData instance");
            }
        }

        return result;
    }
#endif
}
