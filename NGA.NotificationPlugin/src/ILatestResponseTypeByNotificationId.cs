/*
 * Map of the latest response type per notification id. RestoreFromStorage takes the same
 * Guid-keyed dictionary shape as the inner level returned by
 * ILastestResponseTypeStorage.GetAllAsync.
 */
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;

namespace NGA.NotificationPlugin
{
    internal interface ILatestResponseTypeByNotificationId
    {
        bool AddOrUpdate(Guid notificationId, LatestResponseType latestResponseType);
        void Remove(Guid notificationId);
        LatestResponseType? GetLatestResponseType(Guid notificationId);
        void RestoreFromStorage(Dictionary<Guid, LatestResponseType> dictionary);
    }
}
