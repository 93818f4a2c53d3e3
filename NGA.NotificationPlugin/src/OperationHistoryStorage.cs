/*
 * Persists OperationHistoryState values through a StorageWrapper bound to the OperationHistory
 * store, using the notification id's string form as the key. Each method logs its call and then
 * delegates to the wrapper; GetAllAsync converts the string keys back to Guids. Add and Update map
 * to separate wrapper calls, so callers choose which one applies.
 */
using NGA.Manager.Common;
using NGA.Storage;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    [SupportedOSPlatform("windows")]
    internal class OperationHistoryStorage : IOperationHistoryStorage
    {
        private const StoreType SType = StoreType.OperationHistory;

        private ILog Log { get; }
        private StorageWrapper StorageWrapper { get; }

        public OperationHistoryStorage(Func<ISecureDataStorageAsync> getStoragePluginFunc, ILog log)
        {
            Log = log;
            // The store name is "OperationHistory" from SType.ToString(). The fixed Guid differs
            // from those used by OperationResultStorage and UserActionStorage.
            StorageWrapper = new StorageWrapper(Log, getStoragePluginFunc, SType.ToString(), new Guid("{CC05AE46-D0AF-48B9-BCC8-D32A65AB203A}"));
        }

        public async Task AddAsync(Guid notificationId, OperationHistoryState operationHistoryState)
        {
            Log.Info($"{nameof(OperationHistoryStorage)}.{nameof(AddAsync)} {notificationId}");
            // Guid.ToString() gives the hyphenated 36-character form, which new Guid(string) in
            // GetAllAsync parses back to the same value.
            var key = notificationId.ToString();
            await StorageWrapper.AddAsync(key, operationHistoryState);
        }

        public async Task UpdateAsync(Guid notificationId, OperationHistoryState operationHistoryState)
        {
            Log.Info($"{nameof(OperationHistoryStorage)}.{nameof(UpdateAsync)} {notificationId}");
            var key = notificationId.ToString();
            await StorageWrapper.UpdateAsync(key, operationHistoryState);
        }

        public async Task RemoveAsync(Guid notificationId)
        {
            Log.Info($"{nameof(OperationHistoryStorage)}.{nameof(RemoveAsync)} {notificationId}");
            var key = notificationId.ToString();
            await StorageWrapper.RemoveAsync(key, true);
        }

        public async Task<Dictionary<Guid, OperationHistoryState>> GetAllAsync()
        {
            Log.Info($"{nameof(OperationHistoryStorage)}.{nameof(GetAllAsync)}");
            var result = new Dictionary<Guid, OperationHistoryState>();
            var dictionary = await StorageWrapper.GetDictionaryAsync<OperationHistoryState>();
            // new Guid throws FormatException on any key that is not a Guid string. Dictionary.Add
            // throws if two keys parse to the same Guid, such as one id stored in two letter
            // cases. An empty store yields an empty dictionary.
            foreach (var (keyAsString, operationHistoryState) in dictionary)
            {
                result.Add(new Guid(keyAsString), operationHistoryState);
            }
            return result;
        }
    }
}
