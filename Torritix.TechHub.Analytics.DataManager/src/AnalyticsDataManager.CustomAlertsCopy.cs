/*
 * Implements two alert lookups of IDataManager as async streams. Each one links the caller's
 * cancellation token, waits for notification support to start, and then queries _dataStore. Custom
 * alert requests are read with a filtered table query, and each row is rebuilt into a
 * CustomAlertRequestData. Alert datatype items come from a ranged query after the alerts table has
 * been checked and installed. Results are yielded lazily, so the database work runs only while the
 * caller enumerates.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    /// Analytics DataManager interface
    /// </summary>
    [DtpPlugin("{7655467a-8988-4e0b-879a-db79ca2d6c4a}", "Analytics Data Manager Plugin", "Provides access to analytics data and entity methods")]
    [DtpPublisher]
    [PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [PublishedInterface(typeof(IDataManager))]
    public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
    {
        #region Alert Management

        /// <summary>
        /// Returns the stored, unexpired custom alert requests for one client and datatype,
        /// optionally narrowed to a single item, rebuilding each one from its database row.
        /// </summary>
        async IAsyncEnumerable<CustomAlertRequestData> IDataManager.RetrieveCustomAlertRequestsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken)
        {
            // The linked source is disposed when enumeration finishes or the enumerator is
            // disposed.
            using var tokenSource = LinkToken(cancellationToken);
            var token = tokenSource.Token;
            await _notificationSupport.WaitForStartAsync(token);
            _log.Trace($"LoadCustomAlertRequestsAsync: Retrieving custom alert requests by client {clientAppId}...");
            var clientValue = await CreateParameterAsync(nameof(ClientAppId), clientAppId, token);
            var datatypeValue = await CreateParameterAsync(nameof(DatatypeId), datatypeId, token);
            // For IsAll the pair is (null, null), which the Where filter below drops, so no item
            // condition is added; otherwise the item must match exactly.
            var itemValue = itemId.IsAll ? (null, null) : (await CreateParameterAsync(nameof(ItemId), itemId, token), "=");
            // Only requests whose Expires value is at or after the current UTC time are returned.
            var newTime = await CreateParameterAsync("Expires", DateTimeOffset.UtcNow, token);
            // The conditions are joined with "AND". A specific item gives four conditions (client,
            // datatype, item, expiry), and IsAll gives three.
            var whereOptions =
                new[]
                {
                    (clientValue, "="),
                    (datatypeValue, "="),
                    itemValue,
                    (newTime, ">="),
                }.Where(p => p.Item1 is not null || p.Item2 is not null);

            using var dataSet = await _dataStore.ReadRecordByReferenceAsync(CustomAlerts(), whereOptions, "AND", token);
            // If the data set is null, nothing is yielded.
            var table = dataSet?.Tables[0]?.AsEnumerable();
            if(table is not null)
            {
                foreach (var row in table)
                {
                    // Cancellation is checked on each row because rows are produced only as the
                    // caller pulls them.
                    token.ThrowIfCancellationRequested();
                    var requestClientId = new ClientAppId(row.Field<string>("ClientAppId"));
                    var requestDatatypeId = new DatatypeId(row.Field<string>("DatatypeId"));
                    var requestItemId = ItemIdFromString(row.Field<string>("ItemId"));
                    var parameters = row.Field<string>("Parameters");
                    var subscriptionId = new CustomAlertRequestId(row.Field<string>("SubscriptionId"));
                    var received = (await _dataStore.ParseDateTimeDbFormatAsync(row.Field<string>("Received"), token).ConfigureAwait(false));
                    // A Duration that cannot be parsed throws and ends the enumeration, but rows
                    // already yielded stay with the caller.
                    if (!TimeSpan.TryParse(row.Field<string>("Duration"), out var duration))
                        throw new ArgumentException("Failed to parse column \"Duration\" while loading a custom alert request");
                    var requestData = CustomAlertRequestData.Create(
                        requestClientId,
                        requestDatatypeId,
                        requestItemId,
                        parameters,
                        subscriptionId,
                        received,
                        duration,
                        row.Field<AlertParameterType>("AlertParameterType"));
                    _log.Trace($"Reconstructed request details: {JsonConvert.SerializeObject(requestData, Formatting.Indented)}");
                    yield return requestData;
                }
            }
        }

        async IAsyncEnumerable<(long SequenceId, IAlertDatatypeItem Data, string? ExpectedValue)> IDataManager.RetrieveAlertDatatypesByRangeAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken)
        {
            using var tokenSource = LinkToken(cancellationToken);
            var token = tokenSource.Token;
            await _notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);
            // The alerts table is checked and installed if needed before the ranged query, so the
            // query does not run against a missing table.
            await AnalyticsDataManagerSchema.CheckAndInstallAlertsTableAsync(_dataStore, _log, token).ConfigureAwait(false);
            _log.Trace($"Retrieving all data with datatype id {datatypeId.ToString()}");
            // An IsAll item is passed as the string "all"; each result from the data store is
            // forwarded unchanged.
            await foreach (var item in _dataStore.PreformRangedDatatypeQuery(AsyncFunc, datatypeId.ToString(), itemId.IsAll ? "all" : itemId.ToString(), range, token).ConfigureAwait(false))
                yield return item;
        }

        #endregion
    }
}
