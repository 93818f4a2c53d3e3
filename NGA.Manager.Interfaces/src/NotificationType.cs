namespace NGA.Manager.Interfaces;

/// <summary>
/// How the systray shows a custom operation: as a notification or as a popup.
/// </summary>
public enum NotificationType
{
    Notification,
    Popup,
}
