/*
 * Sid-level layer over per-notification latest response types. It adds or updates entries per sid
 * and notification, removes one notification across all sids, and restores asynchronously from
 * storage.
 */
using NGA.Manager.Interfaces;
using System;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface ILatestResponseTypeByNotificationIdBySid
    {
        Task AddOrUpdateAsync(string sid, Guid notificationId, LatestResponseType latestResponseType);
        Task RemoveForAllSidsAsync(Guid notificationId);
        LatestResponseType? GetLatestResponseType(string sid, Guid notificationId);
        Task RestoreFromStorageAsync();
    }
}
