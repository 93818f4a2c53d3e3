/*
 * Streams stored instrumentation results for one client app and datatype within a time range as an
 * asynchronous sequence of collection datatype items. A token source is linked to the caller's
 * cancellation token, and the stream waits for collection to start. It then builds a join
 * parameter pair and filter conditions and reads the matching rows with an inner join restricted
 * to the requesting app ids. Each row becomes one item, and the linked source is disposed when
 * enumeration ends.
 */
namespace Torritix.TechHub.DataManager
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Common.Annotations;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.Analytics;
    using IDataManager = Torritix.TechHub.Instrumentation.IDataManager;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
    using Torritix.TechHub.Common.PluginInterfaces;
    using Torritix.TechHub.Instrumentation;
    using Torritix.TechHub.Sdk.Common;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.PluginInterfaces;
    using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
    using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Sdk.Exceptions;

    /// <summary>
    /// This is the Instrumentation data manager plugin.
    /// </summary>
    public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager, IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement, IDatatypeStatePersistence, IConfigurationProfilePersistence, IAgentPlugin, IFrameworkPlugin, IPrivateDataStreamingSupport
    {
        /// <summary>
        /// Returns an asynchronous enumerable.
        /// </summary>
        /// <param name="from">
        /// Start of the time range.
        /// </param>
        /// <param name="to">
        /// End of the time range.
        /// </param>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="datatypeId">
        /// The datatype id.
        /// </param>
        /// <param name="itemId">
        /// The item id.
        /// </param>
        /// <param name="cancellationToken">
        /// Cancellation token.
        /// </param>
        /// <returns>
        /// The enumerable.
        /// </returns>
        private async IAsyncEnumerable<ICollectionDatatypeItem> GetAsyncEnumeratorUsingFINRowsImpl(
            DateTimeOffset from,
            DateTimeOffset to,
            ClientAppId clientAppId,
            DatatypeId datatypeId,
            ItemId itemId,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // create linked cancellation token
            CancellationTokenSource cancelTokenSource = this.LinkToken(cancellationToken);

            // The finally block of an async iterator runs when the sequence completes, when it
            // throws, or when the consumer disposes the enumerator early, so the linked source is
            // released in every case.
            try
            {
                // wait for collection to start and do not send any rows prior to start
                CancellationToken cancelToken = cancelTokenSource.Token;
                // Nothing is queried until collection has started, and this wait can be cancelled
                // through the linked token. The null-forgiving operator assumes notification
                // support was assigned before enumeration begins.
                await this._notificationSupport!.WaitForStartAsync(cancelToken);

                // create the query parameters
                ValueTuple<IDbDataParameter, IDbDataParameter>[] queryParameters =
                [
                    new ValueTuple<IDbDataParameter, IDbDataParameter>(await this.CreateParameterAsync("Id", null, DbType.AnsiString, cancelToken), await this.CreateParameterAsync("InstrumentationResultsRowId", null, DbType.AnsiString, cancelToken))
                ];

                // The conditions are joined with AND, and both Timestamp bounds are inclusive. The
                // ItemId condition is added only for a specific item; otherwise a tuple with a
                // null parameter is created and then removed by the Where filter. A specific item
                // therefore gives five conditions, and any other item gives four.
                ValueTuple<IDbDataParameter, string>[] additionalConditions = new ValueTuple<IDbDataParameter, string>[]
                {
                    new ValueTuple<IDbDataParameter, string>(await this.CreateParameterAsync("Timestamp", from, cancelToken), ">="),
                    new ValueTuple<IDbDataParameter, string>(await this.CreateParameterAsync("Timestamp", to, cancelToken), "<="),
                    new ValueTuple<IDbDataParameter, string>(await this.CreateParameterAsync("ClientAppId", clientAppId, cancelToken), "="),
                    new ValueTuple<IDbDataParameter, string>(await this.CreateParameterAsync("DatatypeId", datatypeId, cancelToken), "="),
                    itemId.IsSpecific ? new ValueTuple<IDbDataParameter, string>(await this.CreateParameterAsync("ItemId", itemId, cancelToken), "=") : new ValueTuple<IDbDataParameter, string>(null, "")
                }.Where(x => x.Item1 != null).ToArray();

                // read data
                using DataSet dataSet = await this._instrumentationResults.ReadRecordInnerJoinAsync(this._requestingAppIds, queryParameters, additionalConditions, "AND", cancelToken);

                // A null data set or a null first table ends the sequence without yielding
                // anything, so the consumer sees an empty stream rather than an error.
                if (dataSet == null || dataSet.Tables[0] == null)
                {
                    // early exit when there is no data
                    yield break;
                }

                // Rows of the first table are turned into items in table order and yielded one at
                // a time. The consumer therefore resumes this loop after each item, and the
                // per-row timestamp lookup uses the linked token.
                foreach (DataRow row in dataSet.Tables[0].AsEnumerable())
                {
                    // Interval stays null when the column holds a database null. Guid.Parse and
                    // Version.Parse throw on malformed text, which ends the enumeration with that
                    // exception after the finally block runs.
                    CollectionDatatypeItem datatypeItem = new CollectionDatatypeItem
                    {
                        ItemId = ItemIdFromString(row.Field<string>("ItemId")),
                        Timestamp = await this.GetTimestampWithOffsetAsync(row, cancelTokenSource.Token),
                        SerializedBlob = ParseByteArrayValue(row.Field<object>("Value")),
                        Interval = row.IsNull("Interval") ? null : ParseNullableInterval(row.Field<string>("Interval")),
                        CollectionId = new CollectionId(row.Field<string>("CollectionId")),
                        PluginId = Guid.Parse(row.Field<string>("PluginId")),
                        PluginVersion = Version.Parse(row.Field<string>("PluginVersion")),
                    };

                    // yield the item
                    yield return datatypeItem;
                }

                // yield complete row
                yield break;
            }
            finally
            {
                // Disposing here releases the link to the caller's token, whether enumeration
                // finished normally, stopped early, or failed.
                cancelTokenSource?.Dispose();
            }
        }
    }
}
