namespace NGA.Manager.Interfaces;

/// <summary>
/// The request that made an operation, which says which of its parameters are set.
/// </summary>
public enum NotificationSourceType
{
    NewNotification,
    NewNotificationWithButtons,
    NewProgressBarNotification,
    NewProgressBarNotificationWithButtons,
    UpdateProgressBarNotification,
    NewNotificationWithMetaData,
    UpdateNotificationWithMetaData,
    NewCustomNotification,
    UpdateCustomNotification,
    RemoveNotification,
    NewCustomPopup,
    UpdateCustomPopup,
    RemoveCustomPopup,
}
