using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    /// The AnalyticsDataManager class 
    /// </summary>
    public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
    {

        /// <summary>
        /// Searches for saved alert data for a client app, datatype, and item between the specified times.
        /// </summary>
        /// <param name="clientAppId">The client app ID to search for.</param>
        /// <param name="datatypeId">The datatype ID to search for.</param>
        /// <param name="itemId">The item ID to search for.</param>
        /// <param name="fromTime">The start of the time range.</param>
        /// <param name="toTime">The end of the time range.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>An asynchronous enumerable of alert datatype items.</returns>
        public async IAsyncEnumerable<(IAlertDatatypeItem, string)> SearchSavedClientAppDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // The linked source is disposed when enumeration ends, so the token must not be kept
            // beyond this method.
            using var cts = LinkToken(cancellationToken);
            var token = cts.Token;

            // Wait for the plugin to be started
            await _notificationSupport.WaitForStartAsync(token);

            // Both bounds are converted to UTC so the comparison does not depend on the offset the
            // caller passed. Both parameters share the name "Timestamp"; the column they are
            // compared against is decided by the helper.
            var fromValue = await CreateParameterAsync("Timestamp", fromTime.ToUniversalTime(), token).ConfigureAwait(false);
            var toValue = await CreateParameterAsync("Timestamp", toTime.ToUniversalTime(), token).ConfigureAwait(false);

            // Both bounds are inclusive: a record stamped exactly at fromTime or toTime is
            // returned.
            var condition = new (IDbDataParameter, string)[]
            {
                (fromValue, ">="),
                (toValue, "<=")
            };

            await foreach (var item in RetrieveSavedAlertDataForClientHelperAsync(clientAppId, datatypeId, itemId, condition, token).ConfigureAwait(false))
            {
                // Checked per item so a cancel between records stops the stream even if the helper
                // keeps yielding.
                token.ThrowIfCancellationRequested();
                yield return item;
            }
        }

        /// <summary>
        /// Searches for saved alert data for a client app, datatype, and item based on the specified time range.
        /// </summary>
        /// <param name="clientAppId">The client app ID to search for.</param>
        /// <param name="datatypeId">The datatype ID to search for.</param>
        /// <param name="itemId">The item ID to search for.</param>
        /// <param name="range">The time range to filter the search.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>An asynchronous enumerable of alert datatype items.</returns>
        public async IAsyncEnumerable<(IAlertDatatypeItem, string)> SearchSavedClientAppDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            using var cts = LinkToken(cancellationToken);
            var token = cts.Token;

            // Wait for the plugin to be started
            await _notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);

            // Same inclusive, UTC-converted window as the overload above, taken from the range's
            // Start and End.
            var fromValue = await CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), token).ConfigureAwait(false);
            var toValue = await CreateParameterAsync("ToTime", range.End.ToUniversalTime(), token).ConfigureAwait(false);

            var condition = new (IDbDataParameter, string)[]
            {
                (fromValue, ">="),
                (toValue, "<=")
            };

            await foreach (var item in RetrieveSavedAlertDataForClientHelperAsync(clientAppId, datatypeId, itemId, condition, token).ConfigureAwait(false))
            {
                // Stops on cancellation before handing out the next record.
                token.ThrowIfCancellationRequested();
                yield return item;
            }
        }
    }
}
