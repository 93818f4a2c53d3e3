/*
 * Reads alert records, daily analysis results and alert subscriptions from the analytics data
 * store and streams them as async sequences. Each reader links the caller's token through
 * LinkToken, waits for _notificationSupport to signal start, then builds its parameters through
 * the data store. It maps each returned row through a row converter before yielding it. Nothing is
 * read until enumeration begins, and the readers share only the data store, logger and start
 * signal.
 */
using System.Data;
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;

[assembly: InternalsVisibleTo("Analytics.DataManager.Tests")]

namespace Torritix.TechHub.Analytics.DataManager
{
    [DtpPlugin("{7655467a-8988-4e0b-879a-db79ca2d6c4a}", "Analytics Data Manager Plugin", 
        "Provides access to analytics data and entity methods")]
    [DtpPublisher]
    [PublishedInterface(typeof(IDataManager))]
    [PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973", 
        AllowDynamicResolving = true)]
    public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
    {
        /// <summary>
        /// Yields each alert row of one datatype whose AlertDateTime lies in the inclusive range,
        /// paired with the row's Id column, which must hold a string for the cast to succeed.
        /// </summary>
        private async IAsyncEnumerable<(IAlertDatatypeItem datatype, string datatypeId)>
            LoadAlertDataAsync(DatatypeId datatypeId,
                DateTimeOffset fromTime,
                DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct = default)
        {
            // The linked source lives as long as the iterator, so cancelling either the caller's
            // token or the linked one stops the work below.
            using var cts = LinkToken(ct);
            var token = cts.Token;

            await _notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);

            _log.Trace($"Retrieving alerts by {datatypeId} with all item id from {fromTime} to {toTime}.");

            var query = await ST.CreateQueryAsync(AlertId(),
                AlertDatatypeItemToDataStorageMap, token).ConfigureAwait(false);

            // When the token fires, the callback cancels the created query; await using drops the
            // registration once the iterator ends, so later cancellation no longer reaches it.
            await using var ctr = token.Register(async () => await query.CancelAsync().ConfigureAwait(false));

            // Both AlertDateTime entries are joined with AND into a closed UTC range; for example
            // 08:00+02:00 to 09:00+02:00 becomes 06:00Z to 07:00Z.
            var parameters = new (IDbDataParameter param, string expression)[]
            {
                (await CreateParameterAsync("DatatypeId", (string)datatypeId, token).ConfigureAwait(false), "="),
                (await CreateParameterAsync("AlertDateTime", fromTime.ToUniversalTime(), token)
                    .ConfigureAwait(false), ">="),
                (await CreateParameterAsync("AlertDateTime", toTime.ToUniversalTime(), token).ConfigureAwait(false),
                    "<=")
            };

            var dataSet = await _dataStore.ReadRecordByReferenceAsync(AlertId(), parameters, "AND", token)
                .ConfigureAwait(false);

            //There is only one table. If Rows are null, then the dataset is empty!
            var dataTable = dataSet?.Tables[0];

            // A null data set or table, missing or empty rows, or a null first row all end the
            // sequence with no items instead of an error.
            if (dataTable?.Rows is null or { Count: 0 } || dataTable.Rows[0] is null)
            {
                yield break;
            }

            foreach (var row in dataTable.AsEnumerable())
            {
                // Cancellation here ends the sequence quietly rather than throwing, unlike the
                // other two readers.
                if (token.IsCancellationRequested)
                {
                    yield break;
                }

                yield return (await CreateAlertDatatypeItemAsync(row, token).ConfigureAwait(false), (string)row["Id"]);
            }
        }

        /// <summary>
        /// Yields nullable analysis items for one datatype whose FromTime and ToTime columns fall
        /// inside the UTC range and whose analysis type is Daily.
        /// </summary>
        private async IAsyncEnumerable<IAnalysisDatatypeItem?>
            LoadDailyAnalysisDataAsync(DatatypeId datatypeId,
                DateTimeOffset fromTime,
                DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            using var cts = LinkToken(cancellationToken);
            var token = cts.Token;

            await _notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);

            _log.Trace($"Retrieving daily-analysis by {datatypeId} with all item id from {fromTime} to {toTime}.");

            var parameters = new (IDbDataParameter param, string expression)[]
            {
                (await CreateParameterAsync("DatatypeId", datatypeId, token).ConfigureAwait(false), "="),
                (await CreateParameterAsync("FromTime", fromTime.ToUniversalTime(), token)
                    .ConfigureAwait(false), ">="),
                (await CreateParameterAsync("ToTime", toTime.ToUniversalTime(), token).ConfigureAwait(false),
                    "<="),
                (await CreateParameterAsync("AnalysisType", (long)AnalysisType.Daily, DbType.Int64,
                    token).ConfigureAwait(false), "=")
            };

            // The data set is disposed when the iterator completes or is disposed early by the
            // consumer.
            using var dataSet = await _dataStore.ReadRecordByReferenceAsync(AnalysisResults(), parameters, "AND", token)
                .ConfigureAwait(false);

            //There is only one table. If Rows are null, then the dataset is empty!
            var dataTable = dataSet.Tables[0];

            if (dataTable?.Rows is null or { Count: 0 } || dataTable.Rows[0] is null)
            {
                yield break;
            }

            foreach (var row in dataTable.AsEnumerable())
            {
                // Cancellation between rows throws OperationCanceledException to the consumer
                // instead of ending the sequence silently.
                token.ThrowIfCancellationRequested();

                yield return await CreateAnalysisDatatypeItemAsync(row, token);
            }
        }

        /// <summary>
        /// With a client app id only that client's subscriptions are returned; with null every
        /// subscription row is returned.
        /// </summary>
        private async IAsyncEnumerable<AlertSubscription> GetAlertSubscriptionsAsync(ClientAppId? clientAppId,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            using var cts = LinkToken(cancellationToken);
            var token = cts.Token;

            await _notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);
            var query = ST.CreateSqlQueryBuilder(AlertSubscriptionId())!
                .SelectFrom()!.Select(AlertSubscriptionColumns.name).Select(AlertSubscriptionColumns.clientAppId)
                .Select(AlertSubscriptionColumns.endpointAppId).Select(AlertSubscriptionColumns.datatypeId)
                .Select(AlertSubscriptionColumns.severity).Select(AlertSubscriptionColumns.notificationChannel)
                .Select(AlertSubscriptionColumns.frequency).Select(AlertSubscriptionColumns.enabled)
                .Select(AlertSubscriptionColumns.createdOn);
            IDbDataParameter? param = null;
            if (clientAppId is not null)
            {
                query.Where(AlertSubscriptionColumns.clientAppId, Operator.EqualsTo);
                param = await _dataStore.CreateParameterAsync("clientAppId", clientAppId, token)
                    .ConfigureAwait(false);
            }

            // Without a filter a name parameter holding DBNull is created instead, so the list
            // below always holds exactly one parameter even though the built query then has no
            // WHERE clause using it.
            param ??= await _dataStore.CreateParameterAsync("name", DBNull.Value, token)
                .ConfigureAwait(false);

            var parameters = new List<IDbDataParameter> { param };

            var selectQuery = query.Build();
            var subscriptions = await _dataStore.ReadRawDataAsync(selectQuery, parameters, token)
                .ConfigureAwait(false);
            // The "is not true" test also covers a null data set, since the null-conditional
            // expression then yields null rather than false.
            if (subscriptions?.Tables.IsNotEmptyTable(0) is not true)
            {
                _log.Warn(
                    $"{nameof(GetAlertSubscriptionsAsync)}: There are no registered alert subscriptions for the query: {query}");
                yield break;
            }

            foreach (var row in subscriptions.Tables[0].AsEnumerable())
            {
                // A cancelled token throws between rows, so rows already yielded stay delivered
                // and the rest are skipped.
                token.ThrowIfCancellationRequested();

                yield return await GetAlertSubscriptionFromRow(row, token).ConfigureAwait(false);
            }
        }
    }
}
