/*
 * Persists OperationResult values through a StorageWrapper bound to the OperationResult store.
 * Each entry's key is built by KeyHelper.GetKey from a plugin id and a result Guid. Add and remove
 * log their arguments, then delegate to the wrapper. GetAllAsync reads every entry back and groups
 * the results by the plugin id that KeyHelper.GetPluginId extracts from each key.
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
    internal class OperationResultStorage : IOperationResultStorage
    {
        private const StoreType SType = StoreType.OperationResult;

        private ILog Log { get; }
        private StorageWrapper StorageWrapper { get; }

        public OperationResultStorage(
            Func<ISecureDataStorageAsync> getStoragePluginFunc,
            ILog log)
        {
            Log = log;
            // The store name is "OperationResult" via SType.ToString(). The fixed Guid differs
            // from the ones in the other storage classes.
            StorageWrapper = new StorageWrapper(Log, getStoragePluginFunc, SType.ToString(), new Guid("{035EAA96-C886-4C8D-8781-FF55C64AFB58}"));
        }

        public async Task AddAsync(
            Guid pluginId,
            Guid operationResultGuid,
            OperationResult operationResult)
        {
            Log.Info($"{nameof(OperationResultStorage)}.{nameof(AddAsync)} {pluginId} {operationResultGuid}");
            // AddAsync and RemoveAsync must call KeyHelper.GetKey with the same arguments in the
            // same order, pluginId first. Otherwise RemoveAsync targets a different key than the
            // one written.
            await StorageWrapper.AddAsync(KeyHelper.GetKey(pluginId, operationResultGuid), operationResult);
        }

        public async Task RemoveAsync(Guid pluginId, Guid operationResultGuid)
        {
            Log.Info($"{nameof(OperationResultStorage)}.{nameof(RemoveAsync)} {pluginId} {operationResultGuid}");
            await StorageWrapper.RemoveAsync(KeyHelper.GetKey(pluginId, operationResultGuid), true);
        }

        public async Task<Dictionary<string, List<OperationResult>>> GetAllAsync()
        {
            Log.Info($"{nameof(OperationResultStorage)}.{nameof(GetAllAsync)}");
            var result = new Dictionary<string, List<OperationResult>>();
            var dictionary = await StorageWrapper.GetDictionaryAsync<OperationResult>();
            // For example, entries for plugin A holding r1 and r2 and for plugin B holding r3 give
            // {A: [r1, r2], B: [r3]}. List order follows the wrapper's enumeration order, and an
            // empty store gives an empty dictionary. The outer key is the string from GetPluginId,
            // not a Guid.
            foreach (var (key, operationResult) in dictionary)
            {
                var pluginId = KeyHelper.GetPluginId(key);
                if (result.TryGetValue(pluginId, out var list))
                {
                    list.Add(operationResult);
                }
                else
                {
                    result.Add(pluginId, new List<OperationResult> { operationResult });
                }
            }
            return result;
        }
    }
}
