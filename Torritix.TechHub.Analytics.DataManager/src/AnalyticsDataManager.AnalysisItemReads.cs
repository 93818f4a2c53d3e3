
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;

using System.Collections.Concurrent;
using System.Data;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Analytics.DataManager;

public sealed partial class AnalyticsDataManager : 
    BaseDataManager, 
    IDataManager
{
    #region IDataManager Implementation

    #region Attribute Analysis

    /// <summary>
    /// Streams analysis items of one datatype, narrowed to one item when the id is specific, each
    /// paired with its row id.
    /// </summary>
    public async IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem analysisDatatypeItem)> GetAllAnalysisDatatypeItemsAsync(DatatypeId datatypeId, ItemId itemId, 
        [EnumeratorCancellation] CancellationToken ct = default,
        IEnumerable<(IDbDataParameter parameter, string comparisonOperator)>? additionalQueryParameters = null)
    {
        (IDbDataParameter databaseParameter, string comparisonOperator)[]? queryParameters = null;
        List<(IDbDataParameter parameter, string comparisonOperator)> baseQueryParameters = [];

        baseQueryParameters.Add((databaseParameter: await CreateParameterAsync("DatatypeId", datatypeId, ct).ConfigureAwait(false), comparisonOperator: "="));
        // A non-specific item id drops the item filter, so every item of the datatype is returned.
        if (itemId.IsSpecific)
        {
            baseQueryParameters.Add((databaseParameter: await CreateParameterAsync("ItemId", itemId, ct).ConfigureAwait(false), comparisonOperator: "="));
        }

        queryParameters = [.. baseQueryParameters];

        if (additionalQueryParameters != null)
        {
            // Extra filters are appended after the datatype and item filters and joined with the
            // same AND.
            queryParameters = [.. queryParameters, .. additionalQueryParameters];
        }

        using var analysisTable = await _dataStore.ReadRecordByReferenceAsync(AnalysisResults(), queryParameters, "AND", ct).ConfigureAwait(false);
        // An empty result set or a missing first table yields nothing rather than failing.
        if (analysisTable?.Tables[0]?.Rows?.Count > 0 && analysisTable.Tables[0].Rows[0] != null)
        {
            using var analysisEnumerator = analysisTable.Tables[0].AsEnumerable().GetEnumerator();
            while (analysisEnumerator.MoveNext())
            {
                // Checked per row because the whole table is already in memory, so the read itself
                // cannot be cancelled mid-stream.
                ct.ThrowIfCancellationRequested();

                var current = analysisEnumerator.Current;
                var rowId = current.GetIntegerField("Id");
                yield return (rowId, await CreateAnalysisDatatypeItemAsync(current, ct).ConfigureAwait(false));
            }
        }
    }
    #endregion

    #region GetAllById

    // Left out: nothing calls it, and it reads a table token, a foreign datatype lookup and a data store read by row id alone that stand nowhere; RetrieveSavedDataAsync in AnalyticsDataManager.RangeRetrievals.cs reads rows by id.
#if NOT_IN_TREE
    /// <summary>
    /// Yields each row id's datatype with the item built from its record, in the order the ids are
    /// given.
    /// </summary>
    public async IAsyncEnumerable<(DatatypeId datatypeId, T datatype)> GetAllByIdAsync<T>(IEnumerable<long> rowIds, RegisteredObject table, Func<DataRow, CancellationToken, Task<T>> createItemAsync,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    where T : IDatatypeItem
    {
        CancellationTokenSource? cts = null;
        CancellationToken ct;
        // Pick one token: the caller's if the table's is empty, the table's if the caller's is
        // empty, otherwise a linked source that cancels when either fires.
        _ = cancellationToken.Equals(default) || cancellationToken.Equals(CancellationToken.None)
            ? ct = table.CancellationToken
            : ct = table.CancellationToken.Equals(default) || table.CancellationToken.Equals(CancellationToken.None)
                ? ct = cancellationToken
                : ((cts = CancellationTokenSource.CreateLinkedTokenSource(table.CancellationToken, cancellationToken)).Token);
        using var linkedCts = cts;

        foreach (var rowId in rowIds)
        {
            // Rows with no foreign datatype id are skipped silently, while a row with an id but no
            // record throws below.
            var datatypeId = await this.GetForeignDatatypeIdAsync(rowId, table.Name);
            if(datatypeId == null)
            {
                continue;
            }
            var record = await _dataStore.ReadRecordByIdAsync(rowId, cancellationToken: ct);
            if (record != null)
            {
                yield return (datatypeId.Value, await createItemAsync(record, ct));
            }
            else
            {
                throw new TechHubException($"Unknown record '{rowId}' for table '{createItemAsync.Method.Name}'");
            }
        }

        // Runs only if the caller enumerates to the end; on an early break, cancellation or the throw
        // above the using declaration disposes the linked source.
        cts?.Dispose();
    }
#endif
    #endregion
    #endregion
}
