/*
 * Cache of notification operations, plus per-sid user actions and operation results, with cleanup
 * of expired notifications and a restore from storage. GetUnsentOperations and IsValidUpdate are
 * synchronous; every other method returns a Task.
 */
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IOperationCache
    {
        Task AddUserActionAsync(string sid, UserAction userAction);
        Task AddOperationResultAsync(string sid, IOperationResult operationResult);
        Task AddAsync(INotificationOperation notificationOperation);
        Task RemoveExpiredNotificationsAsync();
        Task RemoveAsync(Guid notificationId);
        List<INotificationOperation> GetUnsentOperations(string sid);
        Task RestoreFromStorageAsync();
        event EventHandler<NewNotificationsRestoredEventArgs> NewNotificationsRestored;
        bool IsValidUpdate(INotificationOperation notificationOperation);
    }
}
