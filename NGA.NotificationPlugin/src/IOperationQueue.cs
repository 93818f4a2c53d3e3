/*
 * Queue of notification operations. GetNext picks one by systray id and priority and returns it
 * synchronously.
 */
using NGA.Manager.Interfaces;
using System;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IOperationQueue
    {
        Task AddAsync(INotificationOperation notificationOperation);
        INotificationOperation GetNext(Guid systrayId, NotificationPriority notificationPriority);
    }
}
