using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The public secure storage plugin: the secure storage, plus migration of stores from an older
    /// plaintext database into encrypted stores.
    /// </summary>
    public interface IPublicSecureDataStorageAsync : ISecureDataStorageAsync
    {
        Task MigrateStoreAsync(string databasePath, string storeName, string storeId,
            SecurityContext securityContext, CancellationToken cancellationToken);

        /// <summary>
        /// A null target context migrates under the source's context.
        /// </summary>
        Task MigrateStoreAsync(string databasePath, string storeName, string storeId,
            SecurityContext sourceSecurityContext, SecurityContext targetSecurityContext,
            CancellationToken cancellationToken);

        /// <summary>
        /// All or nothing: any failure rolls back the stores migrated so far.
        /// </summary>
        Task MigrateStoresAsync(string databasePath, IList<IStoreMigrationInfo> stores,
            CancellationToken cancellationToken);

        /// <summary>
        /// All or nothing; the failures named in <paramref name="batchExceptionHandling"/> only skip
        /// their store.
        /// </summary>
        Task MigrateStoresAsync(string databasePath, IList<IStoreMigrationInfo> stores,
            BatchExceptionHandling batchExceptionHandling,
            CancellationToken cancellationToken);
    }
}
