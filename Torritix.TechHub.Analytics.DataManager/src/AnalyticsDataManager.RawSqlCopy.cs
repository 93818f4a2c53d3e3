/*
 * Streams saved alert and analysis records out of storage as async sequences. Each public or
 * private iterator first links the caller's token through LinkToken and waits on
 * _notificationSupport.WaitForStartAsync before touching data. It then builds named query
 * parameters and hands them to a helper that yields raw rows. The linked token source is disposed
 * when enumeration finishes or is abandoned, so consumers should enumerate inside their own
 * cancellation scope.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    /// This data manager is responsible for Analysis and Alert Datatype Data Manager functionality
    /// of TechHub.Contracts.DataManagement.IDataManager DCF Interface contract
    /// </summary>
    public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
    {
        #region Private Variables and Private Methods

        /// <summary>
        /// Retrieve Saved Alert Data Value and Matching ID of the Alert Item Data
        /// </summary>
        /// <param name="clientAppId"></param>
        /// <param name="datatypeId"></param>
        /// <param name="itemId"></param>
        /// <param name="fromTime"></param>
        /// <param name="toTime"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        private async IAsyncEnumerable<System.ValueTuple<IAlertDatatypeItem,string>> RetrieveSavedAlertDataAsyncHelper(
            ClientAppId? clientAppId, DatatypeId datatypeId,
            ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // callbacks for awaiting timeout
            using (CancellationTokenSource alertsToken = this.LinkToken(cancellationToken))
            {
                // No parameter is built until the notification support has started, and this wait
                // observes the linked token, so a timeout or caller cancellation ends the sequence
                // before any query runs.
                await _notificationSupport.WaitForStartAsync(alertsToken.Token)
                    .ConfigureAwait(false);

                // Both bounds are converted to UTC, so 10:00+02:00 is sent as 08:00+00:00 and rows
                // stored in UTC compare consistently whatever offset the caller used.
                var fromTimeParameter = CreateParameter("FromTime", fromTime.ToUniversalTime(), alertsToken.Token);
                var toTimeParameter = CreateParameter("ToTime", toTime.ToUniversalTime(), alertsToken.Token);
                // The enum is cast to long so the stored numeric discriminator matches and only
                // alert rows come back.
                var analysisTypeParameter = CreateParameter("AnalysisType", (long)AnalysisType.AlertData, alertsToken.Token);

                var parameters = new[] { fromTimeParameter, toTimeParameter, analysisTypeParameter };
                // The helper yields each restored alert item paired with the string id of its
                // stored record, and they are passed through unchanged.
                await foreach (var t in RetrieveSavedAlertDataWithIdsHelperAsync(clientAppId, datatypeId, itemId, parameters, alertsToken.Token))
                {
                    // Cancellation is checked again between items, so a consumer that stops early
                    // does not depend on the helper noticing the token.
                    alertsToken.Token.ThrowIfCancellationRequested();
                    yield return t;
                }
            }
        }
        #endregion

        #region IDataManagement

        #region IDataManagement.Streaming Support Methods - IStreamingSupport

        /// <inheritdoc cref="IAsyncEnumerable{IAnalysisDatatypeItem}" />
        public async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataAsync(ClientAppId clientAppId,
            DatatypeId datatypeId, ItemId itemId, TimeRange range,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // callbacks for awaiting timeout
            using (CancellationTokenSource datatypesToken = this.LinkToken(cancellationToken))
            {
                // Unlike the other iterators, this wait is given the caller's token rather than
                // datatypesToken.Token.
                await _notificationSupport.WaitForStartAsync(cancellationToken)
                    .ConfigureAwait(false);

                var sb = new StringBuilder();

                // A row is kept when ExpiresDate is null or the ExpiresDate text taken from
                // AttributeJSON is not earlier than @DateNow, and the newest ResponseDate comes
                // first.
                var condition = $"WHERE AnalysisType=@AnalysisType AND DatatypeId=@DatatypeId AND ItemId=@ItemId AND (ExpiresDate IS NULL OR AttributeJSON->>'ExpiresDate'>= @DateNow) ORDER BY AttributeJSON->>'ResponseDate' DESC";

                sb.Append(condition);

                var analysisTypeParameter = CreateParameter(nameof(AnalysisType), (long)AnalysisType.AnalysisData);
                var datatypeIdParameter = CreateParameter("DatatypeId", datatypeId);
                var itemIdParameter = CreateParameter("ItemId", itemId);
                // The expiry cutoff is range.Start converted to UTC. range.End is not used by this
                // query.
                var dateNowParameter = CreateParameter("DateNow", range.Start.ToUniversalTime());

                // Parameters are sorted by name before the call, giving AnalysisType, DatatypeId,
                // DateNow, ItemId, because "Datatype" sorts before "DateNow" at its fourth letter.
                await foreach (string dataString in RetrieveSavedAnalysisDataValue(clientAppId, sb.ToString(),
                                   new[]
                                   {
                                       analysisTypeParameter,
                                       datatypeIdParameter,
                                       itemIdParameter,
                                       dateNowParameter
                                   }.OrderBy(p => p.ParameterName).ToArray(), datatypesToken.Token))
                {
                    // Each row arrives as a serialized string, and the static restore call turns
                    // it back into an analysis item, one per row in query order.
                    yield return IAnalysisDatatypeStorage.RestoreSavedAnalysisDatatypeItem(dataString);
                }
            }
        }

        /// <summary>
        /// Retrieve Saved Analysis Data together with its record id for a datatype item within a time range
        /// </summary>
        /// <param name="datatypeId"></param>
        /// <param name="itemId"></param>
        /// <param name="range"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async IAsyncEnumerable<(long, IAnalysisDatatypeItem)> RetrieveSavedAnalysisDataWithIdsAsync(
            DatatypeId datatypeId, ItemId itemId, TimeRange range,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // callbacks for awaiting timeout
            using (CancellationTokenSource datatypesToken = this.LinkToken(cancellationToken))
            {
                // The linked token is read once and reused for parameter creation, the helper and
                // the per-item checks.
                var token = datatypesToken.Token;

                await _notificationSupport.WaitForStartAsync(token)
                    .ConfigureAwait(false);

                // Each parameter is paired with the comparison operator the helper applies to it,
                // so results satisfy FromTime >= range.Start, ToTime <= range.End and AnalysisType
                // equal to the analysis value. The three parameters are awaited in order before
                // the helper is first enumerated.
                await foreach (var t in RetrieveSavedAnalysisDataWithIdsHelperAsync(datatypeId, itemId,
                                   [
                                       (await CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), token).ConfigureAwait(false), ">="),
                                       (await CreateParameterAsync("ToTime", range.End.ToUniversalTime(), token).ConfigureAwait(false), "<="),
                                       (await CreateParameterAsync("AnalysisType", (long)AnalysisType.AnalysisData, DbType.Int64, token).ConfigureAwait(false), "=")
                                   ], token).ConfigureAwait(false))
                {
                    // Checking between items lets cancellation stop the stream even while the
                    // helper is still producing rows.
                    token.ThrowIfCancellationRequested();

                    yield return t;
                }
            }
        }

        #endregion IDataManagement.Streaming Support Methods - IStreamingSupport

        #endregion IDataManager
    }
}
