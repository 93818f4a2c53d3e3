namespace NGA.Manager.Interfaces;

/// <summary>
/// One operation on a notification (new, update, remove) that waits for a user's systray.
/// </summary>
public interface INotificationOperation
{
    NotificationParameters NotificationParameters { get; }

    NotificationSourceType NotificationSourceType { get; }

    NotificationOperationType NotificationOperationType { get; }

    NotificationDuration? NotificationDuration { get; }

    DateTimeOffset CreateDateTime { get; }

    /// <summary>
    /// A new notification whose cache duration has passed.
    /// </summary>
    bool IsExpiredNewOperation();
}
