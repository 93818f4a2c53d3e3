/*
 * Streams saved alert rows for a datatype, optionally narrowed to one item, whose timestamp falls
 * inside an inclusive window. Both overloads wait for the start signal from _notificationSupport,
 * turn the window bounds into UTC database parameters paired with ">=" and "<=" operators, and
 * pass them to RetrieveSavedAlertDataWithIdsHelperAsync. Each (rowId, item, alertParameters) tuple
 * it yields is yielded again unchanged. One overload takes the window as two offsets and the other
 * as a TimeRange; otherwise their flow matches.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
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
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    /// Plugin to provide access to analytics data in the database
    /// </summary>
    public sealed partial class AnalyticsDataManager : BaseDataManager,
                                                       IDataManager,
                                                       IRegistrationSupport,
                                                       IStreamingSupport,
                                                       IDataManagement,
                                                       IDatatypeStatePersistence,
                                                       IConfigurationProfilePersistence
    {
        private async IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string alertParameters)> GetAlertDatatypeItemsHelperAsync(DatatypeId datatypeId, ItemId? itemId, DateTimeOffset from, DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // Replacing the caller's token with the linked one means every later check and await
            // also stops when the linked source cancels; the source is disposed when enumeration
            // finishes or is abandoned.
            using var linkedTokenSource = LinkToken(cancellationToken);
            cancellationToken = linkedTokenSource.Token;
            cancellationToken.ThrowIfCancellationRequested();
            // No query runs until start has completed; cancelling during this wait ends the
            // enumeration with an exception.
            await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

            // Bounds are normalised to UTC, so 10:00 at +02:00 is compared as 08:00 UTC.
            var fromTimestampParam = await CreateParameterAsync("Timestamp", from.ToUniversalTime(), cancellationToken).ConfigureAwait(false);
            var toTimestampParam = await CreateParameterAsync("Timestamp", to.ToUniversalTime(), cancellationToken).ConfigureAwait(false);


            // Both operators are inclusive, so a row stamped exactly at `to` is returned. The
            // ConfigureAwait(false) on the enumerable also applies to each MoveNextAsync below.
            await using var enumerator = RetrieveSavedAlertDataWithIdsHelperAsync(datatypeId, itemId, new (IDbDataParameter param, string op)[] { (fromTimestampParam, ">="),
                (toTimestampParam, "<=") }, cancellationToken)
                                            .ConfigureAwait(false)
                                            .GetAsyncEnumerator();

            while (await enumerator.MoveNextAsync())
            {
                var item = enumerator.Current;
                // Checked for every row, so a cancel between rows stops before the next yield even
                // if the underlying query does not observe the token.
                cancellationToken.ThrowIfCancellationRequested();
                yield return item;
            }
        }

        private async IAsyncEnumerable<(long rowId, IAlertDatatypeItem item, string alertParameters)> GetAlertDatatypeItemsHelperAsync(DatatypeId datatypeId, ItemId? itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            using var linkedTokenSource = LinkToken(cancellationToken);
            // Here the wait uses the linked token directly, before the local variable is
            // reassigned.
            await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
            cancellationToken = linkedTokenSource.Token;

            // Same UTC normalisation as the other overload, applied to the range's start and end.
            var fromParam = await CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), cancellationToken).ConfigureAwait(false);
            var toParam = await CreateParameterAsync("ToTime", range.End.ToUniversalTime(), cancellationToken).ConfigureAwait(false);

            await using var enumerator = RetrieveSavedAlertDataWithIdsHelperAsync(datatypeId, itemId, new (IDbDataParameter param, string op)[] { (fromParam, ">="),
                (toParam, "<=") }, cancellationToken)
                                            .ConfigureAwait(false)
                                            .GetAsyncEnumerator();

            while (await enumerator.MoveNextAsync())
            {
                var item = enumerator.Current;
                // As above, cancellation is checked before each row is handed out.
                cancellationToken.ThrowIfCancellationRequested();
                yield return item;
            }
        }
    }
}
