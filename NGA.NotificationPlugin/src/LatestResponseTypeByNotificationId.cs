using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// One user's latest response type to each notification.
    /// </summary>
    internal class LatestResponseTypeByNotificationId : ILatestResponseTypeByNotificationId
    {
        private Dictionary<Guid, LatestResponseType> Dict { get; } = new();

        /// <summary>
        /// True when the notification had no response type yet.
        /// </summary>
        public bool AddOrUpdate(Guid notificationId, LatestResponseType latestResponseType)
        {
            var added = !Dict.ContainsKey(notificationId);
            Dict[notificationId] = latestResponseType;
            return added;
        }

        public void Remove(Guid notificationId) => Dict.Remove(notificationId);

        public LatestResponseType? GetLatestResponseType(Guid notificationId) =>
            Dict.TryGetValue(notificationId, out var latestResponseType) ? latestResponseType : null;

        public void RestoreFromStorage(Dictionary<Guid, LatestResponseType> dictionary)
        {
            Dict.Clear();
            foreach (var (notificationId, latestResponseType) in dictionary)
            {
                Dict.Add(notificationId, latestResponseType);
            }
        }

        public bool Contains(Guid notificationId) => Dict.ContainsKey(notificationId);
    }
}
