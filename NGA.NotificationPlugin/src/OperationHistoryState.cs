using NGA.Manager.Interfaces;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// The stored form of a notification's history: its new operation, its latest update and its
    /// removal.
    /// </summary>
    internal class OperationHistoryState
    {
        public OperationHistoryState()
        {
        }

        public OperationHistoryState(INotificationOperation newOperation, INotificationOperation? latestUpdate, INotificationOperation? removeOperation)
        {
            NewOperation = newOperation;
            LatestUpdate = latestUpdate;
            RemoveOperation = removeOperation;
        }

        public INotificationOperation NewOperation { get; set; } = null!;

        public INotificationOperation? LatestUpdate { get; set; }

        public INotificationOperation? RemoveOperation { get; set; }
    }
}
