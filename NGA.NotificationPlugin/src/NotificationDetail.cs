using NGA.Manager.Interfaces;
using System;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// What the operation cache keeps of a new notification: until when it is kept, which systray shows
    /// it and at which priority.
    /// </summary>
    internal class NotificationDetail
    {
        public NotificationDetail()
        {
        }

        public NotificationDetail(Guid notificationId, DateTimeOffset cacheDuration, DateTimeOffset createDateTime, Guid systrayId, NotificationPriority notificationPriority)
        {
            NotificationId = notificationId;
            CacheDuration = cacheDuration;
            CreateDateTime = createDateTime;
            SystrayId = systrayId;
            NotificationPriority = notificationPriority;
        }

        public Guid NotificationId { get; set; }

        /// <summary>
        /// The time until which the notification is kept.
        /// </summary>
        public DateTimeOffset CacheDuration { get; set; }

        public DateTimeOffset CreateDateTime { get; set; }

        public Guid SystrayId { get; set; }

        public NotificationPriority NotificationPriority { get; set; }
    }
}
