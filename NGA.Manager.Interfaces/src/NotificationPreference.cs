namespace NGA.Manager.Interfaces;

/// <summary>
/// The legacy notification preference, stored as JSON under the notification preference id: one choice for
/// all notifications.
/// </summary>
public class NotificationPreference
{
    public bool ReceiveNotifications { get; set; }
}
