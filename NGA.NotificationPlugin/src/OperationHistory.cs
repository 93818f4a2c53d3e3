using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// The operations of one notification. A user's systray that has not taken the notification gets it
    /// in its current state: the new operation and the latest update, or nothing once it is removed or
    /// the user acted on it.
    /// </summary>
    internal class OperationHistory
    {
        private INotificationOperation NewOperation { get; }

        private INotificationOperation? LatestUpdate { get; set; }

        private INotificationOperation? RemoveOperation { get; set; }

        public OperationHistory(INotificationOperation newOperation)
        {
            NewOperation = newOperation;
        }

        public OperationHistory(OperationHistoryState state)
        {
            NewOperation = state.NewOperation;
            LatestUpdate = state.LatestUpdate;
            RemoveOperation = state.RemoveOperation;
        }

        public void AddOperation(INotificationOperation notificationOperation)
        {
            switch (notificationOperation.NotificationOperationType)
            {
                case NotificationOperationType.UpdateNotification:
                    LatestUpdate = notificationOperation;
                    break;
                case NotificationOperationType.RemoveNotification:
                    RemoveOperation = notificationOperation;
                    break;
                default:
                    throw new InvalidOperationException("NewOperation already exists for notificationId");
            }
        }

        public OperationHistoryState ToOperationHistoryState() => new(NewOperation, LatestUpdate, RemoveOperation);

        public IEnumerable<INotificationOperation> GetUnsentOperations(LatestResponseType? latestResponseType, string sid)
        {
            var target = NewOperation.NotificationParameters.Sid;
            if (!string.IsNullOrWhiteSpace(target) && target != sid)
            {
                yield break;
            }

            if (latestResponseType == LatestResponseType.UserInitiated || RemoveOperation is not null)
            {
                yield break;
            }

            yield return NewOperation;
            if (LatestUpdate is not null)
            {
                yield return LatestUpdate;
            }
        }
    }
}
