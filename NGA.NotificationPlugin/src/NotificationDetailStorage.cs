using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Common;
using NGA.Storage;
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Keeps the detail of each new notification under its id.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class NotificationDetailStorage : INotificationDetailStorage
    {
        private const StoreType SType = StoreType.NotificationDetail;

        private ILog Log { get; }
        private StorageWrapper StorageWrapper { get; }

        public NotificationDetailStorage(Func<ISecureDataStorageAsync> getStoragePluginFunc, ILog log)
        {
            Log = log;
            // The storage id is new (the first commit names none for this store).
            StorageWrapper = new StorageWrapper(Log, getStoragePluginFunc, SType.ToString(), new Guid("{A3D5C7E1-84B2-4F6C-B0D9-2E1F3A5C7B90}"));
        }

        public async Task AddAsync(Guid notificationId, NotificationDetail notificationDetail)
        {
            Log.Info($"{nameof(NotificationDetailStorage)}.{nameof(AddAsync)} {notificationId}");
            await StorageWrapper.AddAsync(notificationId.ToString(), notificationDetail);
        }

        public async Task RemoveAsync(Guid notificationId)
        {
            Log.Info($"{nameof(NotificationDetailStorage)}.{nameof(RemoveAsync)} {notificationId}");
            await StorageWrapper.RemoveAsync(notificationId.ToString(), true);
        }

        public async Task<List<NotificationDetail>> GetAllAsync()
        {
            Log.Info($"{nameof(NotificationDetailStorage)}.{nameof(GetAllAsync)}");
            return await StorageWrapper.GetListAsync<NotificationDetail>();
        }
    }
}
