using System.Data;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.RENLABEX.Workflow;

/// <summary>
/// The shorter forms in which the workflow data manager calls its data store, each through the data
/// store's own members.
/// </summary>
internal static class DataStorePluginExtensions
{
    /// <summary>
    /// Reads the rows that hold the conditions, all of them unless <paramref name="andOr"/> says otherwise.
    /// </summary>
    public static Task<DataSet> ReadRecordByReferenceAsync(this IDataStorePlugin dataStore, RegisteredObject tableRef,
        IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters, string andOr = CriteriaMatchOperator.All,
        CancellationToken cancellationTokenSource = default) =>
        dataStore.ReadRecordByReferenceAsync(tableRef, conditionParameters, andOr, cancellationTokenSource);

    /// <summary>
    /// Deletes the rows whose column compares to the parameter's value by <paramref name="operation"/>.
    /// </summary>
    public static Task<int> DeleteRecordByReferenceAsync(this IDataStorePlugin dataStore, RegisteredObject tableRef,
        IDbDataParameter id, string operation, CancellationToken cancellationTokenSource) =>
        dataStore.DeleteRecordByReferenceAsync(tableRef, id, operation, null, null!, null!, cancellationTokenSource);
}
