/*
 * Registry of operation queues keyed by user sid. Queues are created and removed per sid, and an
 * operation can go to one sid's queue (with a bool result) or to all queues.
 */
using NGA.Manager.Interfaces;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IOperationQueueBySid
    {
        void RemoveOperationQueue(string sid);
        Task AddToAllOperationQueuesAsync(INotificationOperation notificationOperation);
        Task<bool> AddToOperationQueueBySidAsync(
            string sid,
            INotificationOperation notificationOperation);
        OperationQueue GetOperationQueue(string sid);
        bool Contains(string sid);
        int UserCount { get; }
        void AddNewOperationQueue(string sid);
    }
}
