/*
 * Persists UserAction values in the UserAction store through a StorageWrapper, each under a
 * composite key that KeyHelper.GetKey builds from a plugin id and an action Guid. Add and remove
 * log, then delegate to the wrapper. GetAllAsync loads every stored action and buckets them per
 * plugin id string recovered by KeyHelper.GetPluginId.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Common;
using NGA.Manager.Interfaces;
using NGA.Storage;
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    [SupportedOSPlatform("windows")]
    internal class UserActionStorage : IUserActionStorage
    {
        private const StoreType SType = StoreType.UserAction;

        private ILog Log { get; }
        private StorageWrapper StorageWrapper { get; }

        public UserActionStorage(
            Func<ISecureDataStorageAsync> getStoragePluginFunc,
            ILog log)
        {
            Log = log;
            // SType.ToString() makes the store name "UserAction". The fixed Guid is distinct from
            // the OperationHistory and OperationResult ones.
            StorageWrapper = new StorageWrapper(Log, getStoragePluginFunc, SType.ToString(), new Guid("{E31CFC3F-715A-44F3-AEC0-4704A2C5DE08}"));
        }

        public async Task AddAsync(
            Guid pluginId,
            Guid userActionGuid,
            UserAction userAction)
        {
            Log.Info($"{nameof(UserActionStorage)}.{nameof(AddAsync)} {pluginId} {userActionGuid}");
            // The key must be built identically here and in RemoveAsync, plugin id then action
            // Guid, so a later remove hits this entry.
            await StorageWrapper.AddAsync(KeyHelper.GetKey(pluginId, userActionGuid), userAction);
        }

        public async Task RemoveAsync(Guid pluginId, Guid userActionGuid)
        {
            Log.Info($"{nameof(UserActionStorage)}.{nameof(RemoveAsync)} {pluginId} {userActionGuid}");
            await StorageWrapper.RemoveAsync(KeyHelper.GetKey(pluginId, userActionGuid), true);
        }

        public async Task<Dictionary<string, List<UserAction>>> GetAllAsync()
        {
            Log.Info($"{nameof(UserActionStorage)}.{nameof(GetAllAsync)}");
            var result = new Dictionary<string, List<UserAction>>();
            var dictionary = await StorageWrapper.GetDictionaryAsync<UserAction>();
            // Actions sharing a plugin id land in one list in enumeration order. Two actions under
            // plugin A and one under B give {A: [a1, a2], B: [b1]}. No stored entries gives an
            // empty dictionary.
            foreach (var (key, userAction) in dictionary)
            {
                var pluginId = KeyHelper.GetPluginId(key);
                if (result.TryGetValue(pluginId, out var list))
                {
                    list.Add(userAction);
                }
                else
                {
                    result.Add(pluginId, new List<UserAction> { userAction });
                }
            }
            return result;
        }
    }
}
