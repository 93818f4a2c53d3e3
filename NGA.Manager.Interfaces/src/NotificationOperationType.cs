namespace NGA.Manager.Interfaces;

/// <summary>
/// What an operation does to its notification.
/// </summary>
public enum NotificationOperationType
{
    NewNotification,
    UpdateNotification,
    RemoveNotification,
}
