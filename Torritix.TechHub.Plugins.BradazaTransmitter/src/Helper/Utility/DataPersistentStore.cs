/*
 * Backs the static GetCache and OnCacheModification events of DataPersistentStorageSubscriber with
 * an IPersistentStore, keeping string values by key. Reads and writes take one static lock, shared
 * across all instances. GetData returns null when the key is missing, is not retrieved, or an
 * exception occurs. UpdateData lets its exceptions propagate.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using System;

namespace Torritix.TechHub.Plugins.Helper.Utility;

internal class DataPersistentStore
{
    private readonly IPersistentStore _persistentStore;
    /// <summary>
    /// Because the lock is static, instances wrapping different stores still block each other.
    /// </summary>
    private static readonly object _dataPersistentStoreDataLock = new object();

    public DataPersistentStore(IPersistentStore persistentStore)
    {
        _persistentStore = persistentStore;
        // Each construction adds another pair of handlers to the static events.
        DataPersistentStorageSubscriber.GetCache += GetData;
        DataPersistentStorageSubscriber.OnCacheModification += UpdateData;
    }

    public string GetData(string key)
    {
        try
        {
            lock (_dataPersistentStoreDataLock)
            {
                // Returns data only when the key exists and TryGetValue reports success; otherwise
                // execution falls through to null.
                if (_persistentStore.ContainsKey(key))
                {
                    (bool isRetrieved, string data) = _persistentStore.TryGetValue<string>(key);
                    if (isRetrieved)
                    {
                        return data;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            SDKLogger.Error(nameof(DataPersistentStore) + ": " + nameof(GetData) + ". Accessing " + key + " from persistent store. " + ex?.Message);
        }
        return null;
    }

    public void UpdateData(string key, string transmissionConfiguration)
    {
        lock (_dataPersistentStoreDataLock)
        {
            // Any existing entry is removed before the new value is set under the same lock, so
            // readers never see a half-done update.
            if (_persistentStore.ContainsKey(key))
            {
                _persistentStore.Remove(key);
            }
            _persistentStore.SetValue(key, transmissionConfiguration);
            // The full stored value is written to the debug log.
            SDKLogger.Debug("UpdateData: Last updated data is " + transmissionConfiguration);
        }
    }
}
