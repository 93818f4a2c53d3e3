using System.Data;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The forms in which the analytics data manager calls its data store, each through the data
/// store's own members.
/// </summary>
internal static class DataStorePluginExtensions
{
    /// <summary>
    /// Reads the rows whose columns hold the values of the parameters (each compared by its
    /// operator), joined by <paramref name="conjunction"/>.
    /// </summary>
    public static AsyncResultStream<DataRow> ReadRecordsByReferenceAsync(this IDataStorePlugin dataStore, RegisteredObject table,
        IDbDataParameter[] parameters, string[] operators, string conjunction, CancellationToken ct) =>
        new(ReadRowsAsync(dataStore, table, parameters.Zip(operators, (p, o) => (p, o)).ToList(), conjunction, ct));

    /// <summary>
    /// Reads every row of the table.
    /// </summary>
    public static Task<DataSet> ReadRecordsAsync(this IDataStorePlugin dataStore, RegisteredObject table) =>
        dataStore.ReadRecordByReferenceAsync(table, null!, null!, CancellationToken.None);

    /// <summary>
    /// Reads the rows that hold the conditions, all of them.
    /// </summary>
    public static Task<DataSet> ReadRecordByReferenceAsync(this IDataStorePlugin dataStore, RegisteredObject table,
        IEnumerable<(IDbDataParameter parameter, string operation)> conditions, CancellationToken cancellationToken) =>
        dataStore.ReadRecordByReferenceAsync(table, conditions, ConditionalOperator.AND, cancellationToken);

    /// <summary>
    /// Reads the rows of the given row ids (the <c>Id</c> column), in one table.
    /// </summary>
    public static async Task<DataSet> ReadRecordByIdsAsync(this IDataStorePlugin dataStore, RegisteredObject table, IEnumerable<long> rowIds,
        CancellationToken ct)
    {
        var result = new DataSet();
        foreach (var rowId in rowIds.Distinct())
        {
            var id = await dataStore.CreateParameterAsync("Id", rowId, DbType.Int64, ct).ConfigureAwait(false);
            using var data = await dataStore.ReadRecordByReferenceAsync(table, [(id, "=")], ConditionalOperator.AND, ct).ConfigureAwait(false);
            if (data.Tables.Count == 0)
            {
                continue;
            }

            if (result.Tables.Count == 0)
            {
                result.Tables.Add(data.Tables[0].Clone());
            }

            result.Tables[0].Merge(data.Tables[0]);
        }

        return result;
    }

    /// <summary>
    /// Deletes the rows whose column equals the parameter.
    /// </summary>
    public static Task<int> DeleteRecordByReferenceAsync(this IDataStorePlugin dataStore, RegisteredObject table, IDbDataParameter id,
        CancellationToken ct) =>
        dataStore.DeleteRecordByReferenceAsync(table, id, "=", null, "=", ConditionalOperator.AND, ct);

    /// <summary>
    /// Deletes the rows whose column compares to the parameter by <paramref name="operation"/>.
    /// </summary>
    public static Task<int> DeleteRecordByReferenceAsync(this IDataStorePlugin dataStore, RegisteredObject table, IDbDataParameter id,
        string operation, CancellationToken cancellationToken) =>
        dataStore.DeleteRecordByReferenceAsync(table, id, operation, null, "=", ConditionalOperator.AND, cancellationToken);

    /// <summary>
    /// The data store is a file database: it holds no stored procedures to run.
    /// </summary>
    public static Task<IList<List<object?>?>?> ExecuteStoredProcedureAsync(this IDataStorePlugin dataStore, string procedure,
        IDbDataParameter[] parameters, CancellationToken ct) =>
        throw new NotSupportedException($"The data store runs no stored procedure ({procedure})");

    private static async IAsyncEnumerable<DataRow> ReadRowsAsync(IDataStorePlugin dataStore, RegisteredObject table,
        List<(IDbDataParameter, string)> conditions, string conjunction, [EnumeratorCancellation] CancellationToken ct)
    {
        using var data = await dataStore.ReadRecordByReferenceAsync(table, conditions, conjunction, ct).ConfigureAwait(false);
        if (data.Tables.Count == 0)
        {
            yield break;
        }

        foreach (DataRow row in data.Tables[0].Rows)
        {
            yield return row;
        }
    }
}
