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
    /// <summary>
    /// Keeps each user's latest response type to a notification, under the key "sid_notificationId".
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class LatestResponseTypeStorage : ILastestResponseTypeStorage
    {
        private const StoreType SType = StoreType.LatestResponseType;

        private ILog Log { get; }
        private StorageWrapper StorageWrapper { get; }

        public LatestResponseTypeStorage(Func<ISecureDataStorageAsync> getStoragePluginFunc, ILog log)
        {
            Log = log;
            // The storage id is new (the first commit names none for this store).
            StorageWrapper = new StorageWrapper(Log, getStoragePluginFunc, SType.ToString(), new Guid("{6F0B8E53-2C4D-4B1A-9E37-5D8A1C2F7E41}"));
        }

        public async Task AddAsync(string sid, Guid notificationId, LatestResponseType latestResponseType)
        {
            Log.Info($"{nameof(LatestResponseTypeStorage)}.{nameof(AddAsync)} {sid} {notificationId}");
            await StorageWrapper.AddAsync(KeyHelper.GetKey(sid, notificationId), latestResponseType);
        }

        public async Task UpdateAsync(string sid, Guid notificationId, LatestResponseType latestResponseType)
        {
            Log.Info($"{nameof(LatestResponseTypeStorage)}.{nameof(UpdateAsync)} {sid} {notificationId}");
            await StorageWrapper.UpdateAsync(KeyHelper.GetKey(sid, notificationId), latestResponseType);
        }

        public async Task RemoveAsync(string sid, Guid notificationId)
        {
            Log.Info($"{nameof(LatestResponseTypeStorage)}.{nameof(RemoveAsync)} {sid} {notificationId}");
            await StorageWrapper.RemoveAsync(KeyHelper.GetKey(sid, notificationId), true);
        }

        public async Task<Dictionary<string, Dictionary<Guid, LatestResponseType>>> GetAllAsync()
        {
            Log.Info($"{nameof(LatestResponseTypeStorage)}.{nameof(GetAllAsync)}");
            var result = new Dictionary<string, Dictionary<Guid, LatestResponseType>>();
            var dictionary = await StorageWrapper.GetDictionaryAsync<LatestResponseType>();
            foreach (var (key, latestResponseType) in dictionary)
            {
                var separator = key.LastIndexOf('_');
                var sid = key.Substring(0, separator);
                var notificationId = new Guid(key.Substring(separator + 1));
                if (!result.TryGetValue(sid, out var bySid))
                {
                    bySid = new Dictionary<Guid, LatestResponseType>();
                    result.Add(sid, bySid);
                }
                bySid[notificationId] = latestResponseType;
            }
            return result;
        }
    }
}
