namespace NGA.Manager.Interfaces;

/// <summary>
/// A user's choice, per product (by its systray id) and priority, whether to receive notifications.
/// </summary>
public interface INotificationPreference
{
    Task<bool> NotificationPreferenceExistsAsync(string userSid, Guid systrayId, NotificationPriority priority);

    Task<bool> GetNotificationPreferenceAsync(string userSid, Guid systrayId, NotificationPriority priority);

    Task SetNotificationPreferenceAsync(string userSid, Guid systrayId, NotificationPriority priority, bool receiveNotifications);
}
