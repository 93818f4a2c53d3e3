/*
 * Streams two kinds of rows from the instrumentation data store: unexpired collection requests for
 * a client and datatype, and the numeric row ids of stored results that match given items. Both
 * methods link the caller's token, wait until notification support reports start, then build
 * (parameter, operator) pairs that the store joins with AND. Rows are produced one at a time as
 * the reader advances. Because these are async iterators, nothing runs until the caller starts
 * enumerating, and each reader stays open until enumeration ends or is disposed.
 */
using System.Data;
using System.Runtime.CompilerServices;

using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

namespace Torritix.TechHub.DataManager;

public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager, IPrivateDataStreamingSupport, IDataManagement
{
    /// <summary>
    /// Reads the stored collection requests of a client for a datatype that have
    /// not expired yet.  Optionally restricted to a specific item.
    /// </summary>
    /// <param name="clientAppId">the client identifier</param>
    /// <param name="datatypeId">the datatype identifier</param>
    /// <param name="itemId">the item identifier, or all items</param>
    /// <param name="cancellationToken">optional cancellation token</param>
    /// <returns>the collection requests</returns>
    public async IAsyncEnumerable<CollectionRequestData> RetrieveCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The linked source is disposed when the enumeration finishes or is disposed early.
        using var internalCancelSource = LinkToken(cancellationToken);

        var token = internalCancelSource.Token;

        // Querying waits for start, so enumeration blocks until then or until the token is
        // cancelled.
        await _notificationSupport.WaitForStartAsync(token);

        _log.Trace($"{nameof(RetrieveCollectionRequestAsync)}: retrieving request by client {clientAppId}");

        var clientParam = await CreateParameterAsync("ClientAppId", clientAppId, token);
        var datatypeParam = await CreateParameterAsync("DatatypeId", datatypeId, token);
        (IDbDataParameter? Param, string Operator) itemParam = itemId.IsAll ? default : (await CreateParameterAsync("ItemId", itemId, token), "=");
        // Only requests whose Expires value is at or after the current local time are kept.
        var dbTimeParam = await CreateParameterAsync("Expires", DateTimeOffset.Now, token);

        // The filter drops only the default item entry: all items gives three conditions, a
        // specific item gives four.
        var parameters = new (IDbDataParameter? Param, string Operator)[] { (clientParam, "="), (datatypeParam, "="), itemParam, (dbTimeParam, ">=") }
        .Where(p => p is not { Param: null, Operator: null }).ToArray();

        using var dataReader = await _scheduleRequests.ReadRecordStreamAsync(parameters, "AND", token);

        // A null or empty reader ends the enumeration with no results rather than an error.
        if (dataReader == null || !dataReader.HasRows)
        {
            yield break;
        }

        while (await dataReader.ReadAsync(token).ConfigureAwait(false))
        {
            // Interval and Duration are stored as text; an unparsable value throws at that row
            // after earlier rows were already yielded. The reason is always User, whatever the
            // stored row holds.
            yield return CollectionRequestData.Create(new ClientAppId(dataReader.GetFieldValue<string>(nameof(CollectionRequestData.ClientAppId))),
                                                      new DatatypeId(dataReader.GetFieldValue<string>(nameof(CollectionRequestData.DatatypeId))),
                                                      new ItemId(dataReader.GetFieldValue<string>(nameof(CollectionRequestData.ItemId))),
                                                      new CollectionRequestId(dataReader.GetFieldValue<string>(nameof(CollectionRequestData.RequestId))),
                                                      _nativeDataStore.ParseDateTimeDbFormat(dataReader.GetFieldValue<string>("Received")), TimeSpan.TryParse(dataReader.GetFieldValue<string>("Interval"), out var interval) ? interval : throw FailedToParseCollectionRequest(nameof(CollectionRequestData.Interval)),
                                                      TimeSpan.TryParse(dataReader.GetFieldValue<string>("Duration"), out var duration) ? duration : throw FailedToParseCollectionRequest("Duration"), CollectionReason.User);
        }
    }


    /// <summary>
    /// For each item, finds the result rows whose datatype, item id and timestamp all match exactly
    /// and yields their Id values, so one item can yield several ids.
    /// </summary>
    public async IAsyncEnumerable<long> RetrieveCollectionDataIdsAsync(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem> items, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        using var internalCancelSource = LinkToken(cancellationToken);

        var token = internalCancelSource.Token;

        await _notificationSupport.WaitForStartAsync(token);

        foreach (var item in items)
        {
            _log.Trace($"Finding the row id for {datatypeId}, {item.ItemId}, {item.Timestamp}");

            var datatypeParam = await CreateParameterAsync("DatatypeId", datatypeId, token);
            var itemParam = await CreateParameterAsync("ItemId", item.ItemId, token);
            var timestampParam = await CreateParameterAsync("Timestamp", item.Timestamp, token);

            // Every operator is non-null, so the filter keeps all three pairs.
            var parameters = new (IDbDataParameter? Param, string Operator)[] { (datatypeParam, "="), (itemParam, "="), (timestampParam, "=") }
            .Where(p => p is not { Param: null, Operator: null }).ToArray();

            // Each item gets its own reader, which is disposed at the end of that loop pass.
            using var record = await _instrumentationResults.ReadRecordStreamAsync(parameters, "AND", token);

            // One item with no match stops the whole enumeration, though ids already yielded for
            // earlier items have reached the caller.
            if (!record.HasRows)
            {
                throw new DataStoreException($"Failed to find a row id for {datatypeId}, {item.ItemId}, {item.Timestamp}");
            }

            while (await record.ReadAsync(token).ConfigureAwait(false))
            {
                yield return record.GetFieldValue<long>("Id");
            }

        }
    }
}
