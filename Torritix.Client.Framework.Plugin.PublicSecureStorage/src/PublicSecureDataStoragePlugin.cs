using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Client.Framework.Plugin.PublicSecureStorage
{
    [Plugin(
        id: "{D1AAFF88-A8B6-40A4-9595-FE144B9BE7C5}",
        name: "Public Secure Data Storage Plugin",
        Version = "1.0.0")]
    [Descriptor(
        Description = "This plugin implements Public Secure Application Data Storage.")]
    [Publisher(
        Name = "Torritix Inc.",
        Website = "https://torritix.com",
        Support = "https://torritix.com")]
    [PublishedInterface(typeof(IPublicSecureDataStorageAsync))]
    [SupportedOSPlatform("windows")]
    public class PublicSecureDataStoragePlugin : SecureDataStoragePluginBase, IPublicSecureDataStorageAsync
    {
        #region Constructors

        /// <summary>
        /// Creates the plugin object.
        /// </summary>
        /// <param name="agent">Access to the agent's routing, logging and configuration settings.</param>
        public PublicSecureDataStoragePlugin(IAgent agent)
            : this(agent, null, new FileSystemWrapper())
        {
        }

        /// <summary>
        /// Creates the plugin object.
        /// </summary>
        /// <param name="agent">Access to the agent's routing, logging and configuration settings.</param>
        /// <param name="logger">Logger used by the plugin.</param>
        /// <param name="fileSystemWrapper">File system access.</param>
        public PublicSecureDataStoragePlugin(IAgent agent, ILogger logger, IFileSystemWrapper fileSystemWrapper)
            : base(agent, logger, fileSystemWrapper)
        {
            InitializeDataDirectory();
            InitializePluginInfo(typeof(PublicSecureDataStoragePlugin));
        }

        #endregion

        #region Public IPublicSecureDataStorageAsync methods

        /// <summary>
        /// Migrates plaintext store to encrypted store.
        /// </summary>
        /// <param name="databasePath">Path to database to migrate from</param>
        /// <param name="storeName">Store name.</param>
        /// <param name="storeId">Store ID. It can be the product code, AADC user ID, etc.</param>
        /// <param name="securityContext">Caller's security context.</param>
        /// <param name="cancellationToken">Signals wish to cancel async operation</param>
        public async Task MigrateStoreAsync(string databasePath, string storeName, string storeId,
            SecurityContext securityContext, CancellationToken cancellationToken)
        {
            await MigrateStoreAsync(databasePath, storeName, storeId,
                securityContext, null,
                cancellationToken);
        }

        /// <summary>
        /// Migrates plaintext store with one security context to encrypted store with another security context.
        /// </summary>
        /// <param name="databasePath">Path to database to migrate from</param>
        /// <param name="storeName">Store name.</param>
        /// <param name="storeId">Store ID. It can be the product code, AADC user ID, etc.</param>
        /// <param name="sourceSecurityContext">Caller's security context for source plaintext store.</param>
        /// <param name="targetSecurityContext">Caller's security context for target encrypted store.</param>
        /// <param name="cancellationToken">Signals wish to cancel async operation</param>
        /// <exception cref="StoreAlreadyExistsException"/>
        /// <exception cref="StoreNotFoundException"/>
        public async Task MigrateStoreAsync(string databasePath, string storeName, string storeId,
            SecurityContext sourceSecurityContext, SecurityContext targetSecurityContext,
            CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(databasePath))
            {
                throw new ArgumentNullException(nameof(databasePath), "databasePath cannot be null or empty.");
            }

            if (string.IsNullOrWhiteSpace(storeName))
            {
                throw new ArgumentNullException(nameof(storeName), "storeName cannot be null or empty.");
            }

            if (sourceSecurityContext == null)
            {
                throw new ArgumentNullException(nameof(sourceSecurityContext), "sourceSecurityContext cannot be null.");
            }

            //Default targetSecurityContext with source's value
            targetSecurityContext = targetSecurityContext ?? sourceSecurityContext;

            // A store ID that is empty or not a GUID leaves productId null, so the store is looked
            // up by name alone; the raw string is never passed on.
            Guid? productId = null;
            if (!string.IsNullOrWhiteSpace(storeId) &&
                Guid.TryParse(storeId, out Guid parsedId))
            {
                productId = parsedId;
            }

            // Check if store already exists in SecureStorage DB
            if (await StoreExistsAsync(storeName, productId).ConfigureAwait(false))
            {
                string sourceErrorMessage = "Store already exists in target DB. Aborting migration.";
                _Logger.LogError(sourceErrorMessage);
                throw new StoreAlreadyExistsException(sourceErrorMessage);
            }

            // Open source DB and validate store exists
            var sourceSecureStorageDB = new DirectAccessSecureDataStorage(databasePath, _Logger);

            // The target is checked first, so when both checks would fail
            // StoreAlreadyExistsException wins; the batch method maps each exception to a
            // different status.
            if (!await sourceSecureStorageDB.StoreExistsAsync(storeName, productId).ConfigureAwait(false))
            {
                string sourceErrorMessage = "Store does not exist in source DB. Aborting migration.";
                _Logger.LogError(sourceErrorMessage);
                throw new StoreNotFoundException(sourceErrorMessage);
            }

            SecureStoreContext targetSecureStoreContext = null;
            SecureStoreContext sourceSecureStoreContext = null;
            try
            {
                _Logger.LogInfo("Starting migration.");
                //Open required stores
                targetSecureStoreContext = await CreateStoreAsync(storeName, productId, targetSecurityContext).ConfigureAwait(false);
                sourceSecureStoreContext = await sourceSecureStorageDB.OpenStoreAsync(storeName, productId, sourceSecurityContext).ConfigureAwait(false);

                //Repeatedly read value by value from src store and write it into target store.
                IList<string> dataNames = await sourceSecureStorageDB.GetDataNamesAsync(sourceSecureStoreContext).ConfigureAwait(false);
                // Cancellation is checked only between awaited steps, so a read or write already
                // started runs to completion before the copy is undone.
                cancellationToken.ThrowIfCancellationRequested();
                // A null name list is treated as an empty store: the target is created and closed
                // with no entries.
                if (dataNames != null)
                {
                    foreach (string dataName in dataNames)
                    {
                        SecureDataInfo srcSecuredDataInfo = await sourceSecureStorageDB.GetDataAsync(sourceSecureStoreContext, dataName).ConfigureAwait(false);
                        cancellationToken.ThrowIfCancellationRequested();
                        await SetDataAsync(targetSecureStoreContext, srcSecuredDataInfo).ConfigureAwait(false);
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }

                _Logger.LogInfo("Migration completed. Closing source DB.");
                // Only the target is closed here; the source is closed in the finally block so it
                // is released on success, failure and cancellation alike.
                await CloseStoreAsync(targetSecureStoreContext).ConfigureAwait(false);
                _Logger.LogInfo("DB closed.");
            }
            catch (OperationCanceledException)
            {
                _Logger.LogError("Migration was canceled by user.");
                // The target may not exist if CreateStoreAsync itself failed, so deletion is
                // guarded by this check.
                if (await StoreExistsAsync(storeName, productId).ConfigureAwait(false))
                {
                    // If cancellation came after creation, targetSecureStoreContext is set; the
                    // existence check keeps a null context from reaching DeleteStoreAsync when
                    // creation never finished.
                    await DeleteStoreAsync(targetSecureStoreContext)
                        .ConfigureAwait(false);
                }
                // Rethrown unchanged so callers, including the batch method, still see an
                // OperationCanceledException.
                throw;
            }
            catch (Exception e)
            {
                _Logger.LogError("Exception thrown while migrating.");
                _Logger.LogException(e);
                // Same undo as for cancellation: a half-copied target is deleted so a failed store
                // can be migrated again later.
                if (await StoreExistsAsync(storeName, productId).ConfigureAwait(false))
                {
                    await DeleteStoreAsync(targetSecureStoreContext)
                        .ConfigureAwait(false);
                }
                throw;
            }
            finally
            {
                // Close source store
                await sourceSecureStorageDB.CloseStoreAsync(sourceSecureStoreContext).ConfigureAwait(false);
                sourceSecureStorageDB.Dispose();
            }
        }

        /// <summary>
        /// <para>Migrates multiple plaintext stores to encrypted stores.</para>
        /// <para>Atomicity: All or nothing. Either all stores are migrated without errors or none.</para>
        /// <para>Uses BatchExceptionHandling.None by default, so any single store exception aborts the batch.</para>
        /// </summary>
        /// <param name="databasePath">Path to database to migrate from</param>
        /// <param name="stores">All store migration information.</param>
        /// <param name="cancellationToken">Signals wish to cancel async operation</param>
        /// <exception cref="StoreAlreadyExistsException">
        /// Thrown when target encrypted store already exists.
        /// </exception>
        /// <exception cref="StoreNotFoundException">
        /// Thrown when source plaintext store does not exist.
        /// </exception>
        public async Task MigrateStoresAsync(string databasePath, IList<IStoreMigrationInfo> stores,
            CancellationToken cancellationToken)
        {
            await MigrateStoresAsync(databasePath, stores,
                    BatchExceptionHandling.None, cancellationToken);
        }

        /// <summary>
        /// <para>Migrates multiple plaintext stores to encrypted stores.</para>
        /// <para>Atomicity: All or nothing. Either all stores are migrated without errors or none.</para>
        /// </summary>
        /// <param name="databasePath">Path to database to migrate from</param>
        /// <param name="stores">All store migration information.</param>
        /// <param name="batchExceptionHandling">Error management option.</param>
        /// <param name="cancellationToken">Signals wish to cancel async operation</param>
        /// <exception cref="StoreAlreadyExistsException">
        /// Thrown when target encrypted store already exists and
        /// <paramref name="batchExceptionHandling"/> does not include Continue on Store Already Exists.
        /// </exception>
        /// <exception cref="StoreNotFoundException">
        /// Thrown when source plaintext store does not exist and
        /// <paramref name="batchExceptionHandling"/> does not include Continue on Store Not Found.
        /// </exception>
        public async Task MigrateStoresAsync(string databasePath, IList<IStoreMigrationInfo> stores,
            BatchExceptionHandling batchExceptionHandling,
            CancellationToken cancellationToken)
        {
            if (stores == null)
            {
                throw new ArgumentNullException(nameof(stores), "stores cannot be null.");
            }

            var migratedStore = new List<IStoreMigrationInfo>();
            IStoreMigrationInfo store;
            try
            {
                //Repeatedly read store by store and write it into target store.
                foreach (IStoreMigrationInfo s in stores)
                {
                    // Kept in the outer variable so the current store is known to each catch block
                    // below.
                    store = s;
                    try
                    {
                        await MigrateStoreAsync(databasePath, store.StoreName, store.StoreId,
                                store.SourceSecurityContext, store.TargetSecurityContext,
                                cancellationToken)
                            .ConfigureAwait(false);

                        // Set only after MigrateStoreAsync returns, so a store counts as migrated
                        // only when every entry was copied and the target closed.
                        store.StoreMigrationStatus = StoreMigrationStatus.Success;
                        migratedStore.Add(store);
                        // Checked after the store is recorded as migrated, so cancelling between
                        // stores also rolls back this completed store.
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    catch (StoreAlreadyExistsException)
                    {
                        // The status is written before deciding whether to rethrow, so callers see
                        // why the batch stopped as well as which stores were skipped.
                        store.StoreMigrationStatus = StoreMigrationStatus.TargetStoreAlreadyExists;
                        if (!batchExceptionHandling.HasFlag(BatchExceptionHandling.ContinueOnStoreAlreadyExists))
                        {
                            // Rethrowing reaches the outer catch, which undoes every store
                            // migrated so far.
                            throw;
                        }
                    }
                    catch (StoreNotFoundException)
                    {
                        // A missing source store creates nothing in the target, so a skipped store
                        // leaves nothing to undo.
                        store.StoreMigrationStatus = StoreMigrationStatus.SourceStoreNotFound;
                        if (!batchExceptionHandling.HasFlag(BatchExceptionHandling.ContinueOnStoreNotFound))
                        {
                            throw;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _Logger.LogError("Exception thrown while migrating stores.");
                _Logger.LogException(e);
                foreach (IStoreMigrationInfo s in migratedStore)
                {
                    store = s;
                    // The store ID is parsed the same way as in MigrateStoreAsync, so each store
                    // is looked up under the same key it was created with.
                    Guid? productId = null;
                    if (!string.IsNullOrWhiteSpace(store.StoreId) &&
                        Guid.TryParse(store.StoreId, out Guid parsedId))
                    {
                        productId = parsedId;
                    }
                    // Check if the store already exists in secure storage DB.
                    if (await StoreExistsAsync(store.StoreName, productId).ConfigureAwait(false))
                    {
                        //If exists then reset/delete store as all or nothing approach is used.
                        SecureStoreContext targetSecureStoreContext = await OpenStoreAsync(store.StoreName,
                                productId, store.TargetSecurityContext)
                            .ConfigureAwait(false);

                        await DeleteStoreAsync(targetSecureStoreContext).ConfigureAwait(false);
                    }
                }
                // The original exception is rethrown after rollback. An exception from rollback
                // itself replaces it and stops undoing the remaining stores.
                throw;
            }
        }

        #endregion
        /// <summary>
        /// Initializes the data directory path used by the plugin.
        /// </summary>
        private void InitializeDataDirectory()
        {
            string specialAppPath = Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData);

            // GetFolderPath returns an empty string when the folder cannot be resolved; failing
            // here stops the plugin from using a relative data path.
            if (string.IsNullOrEmpty(specialAppPath))
            {
                throw new InvalidOperationException("InitializeDataDirectory - Unable to initialize database.");
            }

            // Spaces are removed so the product name gives a single path segment; without the
            // settings plugin, every product shares the "Default" folder.
            string productName = _Agent.FindPluginByType<IUnifiedAgentSettings>()?.ProductName ?? "Default";
            productName = productName.Replace(" ", "");
            string specialAppDataPath = System.IO.Path.Combine(specialAppPath, "Torritix\\Plugins\\PublicSecureStorage\\" + productName);

            _DataDirectory = System.IO.Path.Combine(specialAppDataPath, "DataStore");
        }
    }
}
