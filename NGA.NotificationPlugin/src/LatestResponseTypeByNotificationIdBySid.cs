using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Each user's latest response types, kept in memory and in storage.
    /// </summary>
    internal class LatestResponseTypeByNotificationIdBySid : ILatestResponseTypeByNotificationIdBySid
    {
        private ILog Log { get; }

        private ILastestResponseTypeStorage Storage { get; }

        private Dictionary<string, LatestResponseTypeByNotificationId> Dict { get; } = new();

        public LatestResponseTypeByNotificationIdBySid(ILog log, ILastestResponseTypeStorage storage)
        {
            Log = log;
            Storage = storage;
        }

        public async Task AddOrUpdateAsync(string sid, Guid notificationId, LatestResponseType latestResponseType)
        {
            Log.Info($"{nameof(LatestResponseTypeByNotificationIdBySid)}.{nameof(AddOrUpdateAsync)} {sid}, {notificationId}, {latestResponseType}");
            if (!Dict.TryGetValue(sid, out var byNotificationId))
            {
                byNotificationId = new LatestResponseTypeByNotificationId();
                Dict.Add(sid, byNotificationId);
            }

            if (byNotificationId.AddOrUpdate(notificationId, latestResponseType))
            {
                await Storage.AddAsync(sid, notificationId, latestResponseType);
            }
            else
            {
                await Storage.UpdateAsync(sid, notificationId, latestResponseType);
            }
        }

        public async Task RemoveForAllSidsAsync(Guid notificationId)
        {
            Log.Info($"{nameof(LatestResponseTypeByNotificationIdBySid)}.{nameof(RemoveForAllSidsAsync)} {notificationId}");
            foreach (var (sid, byNotificationId) in Dict)
            {
                if (byNotificationId.Contains(notificationId))
                {
                    byNotificationId.Remove(notificationId);
                    await Storage.RemoveAsync(sid, notificationId);
                }
            }
        }

        public LatestResponseType? GetLatestResponseType(string sid, Guid notificationId) =>
            Dict.TryGetValue(sid, out var byNotificationId) ? byNotificationId.GetLatestResponseType(notificationId) : null;

        public async Task RestoreFromStorageAsync()
        {
            Log.Info($"{nameof(LatestResponseTypeByNotificationIdBySid)}.{nameof(RestoreFromStorageAsync)} started");
            Dict.Clear();
            foreach (var (sid, dictionary) in await Storage.GetAllAsync())
            {
                var byNotificationId = new LatestResponseTypeByNotificationId();
                byNotificationId.RestoreFromStorage(dictionary);
                Dict.Add(sid, byNotificationId);
            }
        }
    }
}
