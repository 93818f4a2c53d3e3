/*
 * Per-notification history of operations. It can be added to, removed, restored from storage, and
 * queried for operations still unsent to one sid, given that sid's nullable latest response type.
 */
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IOperationHistoryByNotificationId
    {
        Task RemoveAsync(Guid notificationId);
        Task AddOrUpdateAsync(Guid notificationId, INotificationOperation notificationOperation);
        List<INotificationOperation> GetUnsentOperations(
            Guid notificationId, LatestResponseType? latestResponseType, string sid);
        Task RestoreFromStorageAsync();
    }
}
