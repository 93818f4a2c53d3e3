namespace NGA.Manager.Interfaces;

/// <summary>
/// The priority of a notification, by which a user's preference lets it through; the registry names a
/// priority's settings by its number.
/// </summary>
public enum NotificationPriority
{
    Info,
    Low,
    High,
    Critical,
}
