/*
 * Wraps a secure storage plugin as a keyed store of JSON-encoded values. Each public call fetches
 * the plugin through the factory, opens the named store or creates it when absent, does its work
 * inside try, and closes the store in finally, so no store handle outlives a call. Values pass
 * through StorageHelper.Encode on write and Decode on read. Add, Update and Remove check whether
 * the key exists before acting, while Set writes unconditionally; the Get methods throw when data
 * is missing or decodes to null.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.Storage
{
    /// <summary>
    /// Wrapper for managing data stored in secure data storage
    /// </summary>
    public class StorageWrapper : IStorageWrapper
    {
        #region Properties

        private string StoreName { get; }
        private Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }
        private ILog Log { get; }
        /// <summary>
        /// Every store this instance opens or creates uses this per-user, AES-encrypted context
        /// without hardware security.
        /// </summary>
        private SecurityContext Context { get; } = new SecurityContext(SecurityContextType.User, EncryptionType.Aes, HardwareSecurityType.None);
        private Guid StorageId { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// The factory is stored rather than called, so the plugin is fetched anew on each
        /// operation and need not be available at construction.
        /// </summary>
        public StorageWrapper(ILog log, Func<ISecureDataStorageAsync> getStoragePluginFunc, string storeName, Guid storageId)
        {
            this.Log = log;
            this.GetStoragePluginFunc = getStoragePluginFunc;
            this.StoreName = storeName;
            this.StorageId = storageId;
        }
        #endregion


        #region Interface implementations

        #region IStorageWrapper

        /// <summary>
        /// Adds value with specified key to storage - only fails if there is already a value for this key
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <param name="value">Value to be stored</param>
        /// <returns>Task indicating the storing operation</returns>
        public async Task AddAsync(string key, object value)
        {
            // Plugin lookup and store opening happen before the try, so if either throws there is
            // no store to close and CloseStoreAsync is not called.
            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                // The existence check and the write use the same open store; a duplicate key
                // throws before anything is written, and finally still closes the store.
                if (await DataExistsAsync(storagePlugin, store, key))
                {
                    throw new InvalidOperationException($"AddAsync: {this.StoreName} already contains {key}");
                }

                await SetDataAsync(storagePlugin, store, key, value);
                this.Log.Trace("StorageWrapper.AddAsync succeeded");
            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "AddAsync");
            }
        }

        /// <summary>
        /// Updates existing value specified by key with value - only fails if there is not a value for this key
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <param name="value">Value to be stored</param>
        /// <returns>Task indicating the storing operation</returns>
        public async Task UpdateAsync(string key, object value)
        {
            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                // Mirrors AddAsync: a missing key throws instead of being created, which is what
                // sets Update apart from SetAsync.
                if (!await DataExistsAsync(storagePlugin, store, key))
                {
                    throw new InvalidOperationException($"UpdateAsync: {key} not found in {this.StoreName}");
                }

                await SetDataAsync(storagePlugin, store, key, value);
                this.Log.Trace("StorageWrapper.UpdateAsync succeeded");
            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "UpdateAsync");
            }
        }

        /// <summary>
        /// Stores value in specified key - add or update
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <param name="value">Value to be stored</param>
        /// <returns>Task indicating the storing operation</returns>
        public async Task SetAsync(string key, object value)
        {
            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                // With no existence check, this adds a new key or overwrites an existing value.
                await SetDataAsync(storagePlugin, store, key, value);
                this.Log.Trace("StorageWrapper.SetAsync succeeded");
            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "SetAsync");
            }
        }

        /// <summary>
        /// Removes value specified by key
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <returns>Task indicating the removing operation</returns>
        public async Task RemoveAsync(string key, bool throwExceptionIfNoData = true)
        {
            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                if (!await DataExistsAsync(storagePlugin, store, key))
                {
                    // With throwExceptionIfNoData false, a missing key is a silent no-op; the
                    // return inside try still runs the finally block, so the store is closed.
                    if (throwExceptionIfNoData)
                    {
                        throw new InvalidOperationException($"RemoveAsync: {key} doesn't exist in {this.StoreName}");
                    }
                    else
                    {
                        return;
                    }
                }

                // Deletion only runs after the existence check, so the plugin is never asked to
                // delete a name it does not report as present.
                await storagePlugin.DeleteDataAsync(store, key);
                this.Log.Trace("StorageWrapper.RemoveAsync succeeded");
            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "RemoveAsync");
            }
        }

        /// <summary>
        /// Gets value specified by key
        /// </summary>
        /// <typeparam name="T">Type of value to be returned</typeparam>
        /// <param name="key">Storage key</param>
        /// <returns>Value stored for specified key</returns>
        public async Task<T> GetAsync<T>(string key)
        {
            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                // Calls the private overload with the already open store, which throws rather than
                // returning default when data is absent or decodes to null.
                T result = await this.GetAsync<T>(storagePlugin, store, key);
                this.Log.Trace("StorageWrapper.GetAsync succeeded");
                return result;
            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "GetAsync");
            }
        }

        /// <summary>
        /// Gets all values stored in this storage
        /// </summary>
        /// <typeparam name="T">Type of values to be returned</typeparam>
        /// <returns>IList with values</returns>
        public async Task<List<T>> GetListAsync<T>()
        {
            // The key argument is ignored, so values come back in the order in which
            // GetDataNamesAsync returns names.
            return await this.GetAllAsync<T, List<T>>(
                createFunc: () => new List<T>(),
                addAction: (coll, _, item) => coll.Add(item));
        }

        /// <summary>
        /// Gets all values stored in this storage with its keys
        /// </summary>
        /// <typeparam name="T">Type of values to be returned</typeparam>
        /// <returns>Dictionary with keys and values</returns>
        public async Task<Dictionary<string, T>> GetDictionaryAsync<T>()
        {
            // Each stored name becomes the dictionary key; Dictionary.Add throws ArgumentException
            // if a name appears twice.
            return await this.GetAllAsync<T, Dictionary<string, T>>(
                 createFunc: () => new Dictionary<string, T>(),
                 addAction: (coll, id, item) => coll.Add(id, item));
        }

        /// <summary>
        /// Check if key exists
        /// </summary>
        /// <param name="key">The key of the data to check</param>
        public async Task<bool> KeyExistsAsync(string key)
        {
            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                bool result = await DataExistsAsync(storagePlugin, store, key);
                this.Log.Trace("StorageWrapper.KeyExistsAsync succeeded");
                return result;
            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "KeyExistsAsync");
            }
        }
        #endregion

        #endregion


        #region Helper methods

        private ISecureDataStorageAsync GetStoragePlugin()
        {
            // Invoked on every call; a null result means the storage plugin is not available and
            // is reported as SecureStorageNotInitializedException.
            ISecureDataStorageAsync result = this.GetStoragePluginFunc.Invoke();
            if (result == null)
            {
                throw new SecureStorageNotInitializedException();
            }

            return result;
        }

        private async Task<SecureStoreContext> GetStoreAsync(ISecureDataStorageAsync storagePlugin)
        {
            return await this.GetStoreAsync(storagePlugin, this.StoreName, this.StorageId);
        }
        
        private async Task<SecureStoreContext> GetStoreAsync(ISecureDataStorageAsync storagePlugin, string storeName, Guid storageId)
        {
            // Opening when the store exists and creating it otherwise means the first operation on
            // a new store name, even a read, creates an empty store.
            bool exists = await storagePlugin.StoreExistsAsync(storeName, storageId);
            return exists
                ? await storagePlugin.OpenStoreAsync(storeName, storageId, this.Context)
                : await storagePlugin.CreateStoreAsync(storeName, storageId, this.Context);
        }

        private async Task<TColl> GetAllAsync<T, TColl>(Func<TColl> createFunc, Action<TColl, string, T> addAction)
        {
            // The collection is created before the plugin is fetched, but it is returned only if
            // every item loads; any failure propagates and the partial result is discarded.
            TColl result = createFunc.Invoke();

            ISecureDataStorageAsync storagePlugin = this.GetStoragePlugin();
            SecureStoreContext store = await this.GetStoreAsync(storagePlugin);

            try
            {
                // A null name list is treated as empty, so an empty or newly created store yields
                // an empty collection.
                IList<string> keys = await storagePlugin.GetDataNamesAsync(store) ?? new List<string>();
                foreach (string key in keys)
                {
                    // Each value is read with a separate GetDataAsync call on the same open store;
                    // one missing or undecodable item aborts the whole enumeration.
                    T item = await this.GetAsync<T>(storagePlugin, store, key);
                    addAction.Invoke(result, key, item);
                }

                this.Log.Trace("StorageWrapper.GetAllAsync succeeded");

            }
            finally
            {
                await this.CloseStoreAsync(storagePlugin, store, "GetAllAsync");
            }

            return result;
        }

        private async Task<T> GetAsync<T>(ISecureDataStorageAsync storagePlugin, SecureStoreContext store, string key)
        {
            using SecureDataInfo data = await storagePlugin.GetDataAsync(store, key);
            // A null data object means the plugin returned nothing for the key; the using
            // declaration disposes the data once the value is decoded.
            if (data == null)
            {
                throw new FailedToGetDataFromStoreException("Failed to get data from " + StoreName + " for key " + key);
            }

            T result = StorageHelper.Decode<T>(data.Bytes.Data);
            // A stored JSON null decodes to null for reference types and is treated as a failure;
            // for non-nullable value types this check never fires because their default is not
            // null.
            if (result == null)
            {
                throw new System.Text.EncoderFallbackException("Failed to decode value in " + StoreName + " for key " + key);
            }

            return result;
        }

        private static async Task SetDataAsync(ISecureDataStorageAsync storagePlugin, SecureStoreContext store, string key, object value)
        {
            // Encoding happens here, so every write path stores the same JSON form that GetAsync
            // decodes.
            SecureDataInfo data = new SecureDataInfo(key, StorageHelper.Encode(value));
            await storagePlugin.SetDataAsync(store, data);
        }

        private static async Task<bool> DataExistsAsync(ISecureDataStorageAsync storagePlugin, SecureStoreContext store, string key)
        {
            return await storagePlugin.DataExistsAsync(store, key);
        }

        /// <summary>
        /// Close failures are logged with the calling method's name and swallowed, so an error from
        /// the operation itself is not replaced by a close error, and a successful result is still
        /// returned.
        /// </summary>
        private async Task CloseStoreAsync(ISecureDataStorageAsync storagePlugin, SecureStoreContext store, string methodName)
        {
            try
            {
                await storagePlugin.CloseStoreAsync(store);
            }
            catch (Exception ex)
            {
                this.Log.Error(ex, $"{nameof(StorageWrapper)}.{methodName}: finally exception in {this.StoreName}");
            }
        }
        #endregion
    }
}
