namespace NGA.Manager.Interfaces;

/// <summary>
/// How long a notification is kept for users whose systray has not taken it yet.
/// </summary>
public class NotificationDuration
{
    public NotificationDuration()
    {
    }

    public NotificationDuration(TimeSpan cacheTime)
    {
        CacheDuration = DateTimeOffset.Now + cacheTime;
    }

    /// <summary>
    /// The time until which the notification is kept.
    /// </summary>
    public DateTimeOffset CacheDuration { get; set; }
}
