/*
 * Streams stored collection items for one datatype and item, or for all items, within a time
 * range, pairing each item with its row id. It waits on _notificationSupport until start, opens a
 * reader through GetReaderAsync, then decodes each row with GetBlobFromReaderAsync and yields it
 * as it is read. All waits use the token returned by LinkToken.
 */
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Torritix.TechHub.DataManager
{
    public sealed partial class InstrumentationDataManager
    {
        #region Interface IPrivateDataStreamingSupport Members -------

        public async IAsyncEnumerable<(long rowId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // link to token, we don't care which
            using var tokenForLinking = LinkToken(cancellationToken);

            // make sure we're ready
            await _notificationSupport.WaitForStartAsync(tokenForLinking.Token);

            // The leading space lets the text join "the" directly in the no-data message.
            var description = $" {datatypeId} datatype {(itemId.IsAll ? "all items" : $"item \"{itemId}\"")} from {from} to {to}";
            _log.Trace($"Retrieving collection results for {description}.");

            // In an async iterator, `using` disposes the reader when enumeration finishes or when
            // the consumer stops early.
            using var reader = await GetReaderAsync(datatypeId, itemId, from, to, tokenForLinking.Token);

            // make sure we got data
            if (reader is null || !reader.HasRows)
            {
                // A null reader or a reader without rows ends the sequence with no items rather
                // than throwing.
                _log.Debug($"No data for the{description}.");
                yield break;
            }

            while (await reader.ReadAsync(tokenForLinking.Token).ConfigureAwait(false))
            {
                // Of the three tuple elements, only Item1 (the row id) and Item3 (the item) are
                // passed on, matching the yielded pair; Item2 is dropped.
                var result = await GetBlobFromReaderAsync(reader, tokenForLinking.Token).ConfigureAwait(false);

                // return the (some of the) results
                yield return (result.Item1, result.Item3);
            }
        }

        #endregion Interface IPrivateDataStreamingSupport Members ----
    }
}
