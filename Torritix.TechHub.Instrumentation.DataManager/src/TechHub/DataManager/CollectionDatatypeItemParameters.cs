namespace Torritix.TechHub.DataManager;

using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// The columns that identify a stored collection item, as parameters of its values.
/// </summary>
internal static class CollectionDatatypeItemParameters
{
    /// <summary>
    /// The item's ItemId, Timestamp and CollectionId, with the database types that the
    /// InstrumentationResults columns are written with.
    /// </summary>
    public static ValueTask<IEnumerable<IDbDataParameter>> AsIDbDataParameterCollectionAsync(this ICollectionDatatypeItem item, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        IEnumerable<IDbDataParameter> parameters =
        [
            new DataStoreParameter { ParameterName = "ItemId", DbType = DbType.String, Value = item.ItemId },
            new DataStoreParameter { ParameterName = "Timestamp", DbType = DbType.DateTimeOffset, Value = item.Timestamp },
            new DataStoreParameter { ParameterName = "CollectionId", DbType = DbType.Guid, Value = item.CollectionId },
        ];

        return ValueTask.FromResult(parameters);
    }
}
