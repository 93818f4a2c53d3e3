using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.DataManager
{
    /// <summary>
    /// DataStore plugin interface.
    /// </summary>
    public sealed partial class DataStorePlugin
    {
        private class TableRefCache
        {
            private readonly IDtpLog _log;
            private readonly RegisteredObjectTable _cache = new();

            public TableRefCache(IDtpLog log)
            {
                _log = log;
            }

            /// <summary>
            /// Store the given table in a table reference object.
            /// </summary>
            /// <param name="table">The table to be registered.</param>
            /// <returns>A new <see cref="RegisteredObject"/> object.</returns>
            public RegisteredObject RegisterTable(IDataTable table) => _cache.Register(table);

            public void DeregisterTable(RegisteredObject tableRef)
            {
                if (!_cache.TryRevoke(tableRef))
                {
                    _log.Error($"attempt to revoke non-existent table reference");
                }
            }

            /// <summary>
            /// Retrieve a <see cref="IDataTable"/> object bound to the given reference.
            /// </summary>
            /// <param name="tableRef">The registered table object <see cref="RegisteredObject"/>.</param>
            /// <param name="errMessage">The "invalid reference" error message if reference isn't valid.</param>
            /// <returns></returns>
            /// <exception cref="ArgumentException">When reference is invalid.</exception>
            public IDataTable GetTable(RegisteredObject tableRef, string? errMessage = null)
            {
                var (good, table) = _cache.TryGetObject<IDataTable>(tableRef);
                if (!good) throw new ArgumentException(errMessage ?? "tableRef: the given reference is invalid");
                return table;
            }
        }
    }
}
