namespace NGA.Manager.Interfaces;

/// <summary>
/// Who sent a notification, which one it is, which systray shows it, and to which user (none: every user).
/// </summary>
public class NotificationParameters
{
    public NotificationParameters()
    {
    }

    public NotificationParameters(Guid pluginId, Guid notificationId, Guid systrayId, NotificationPriority notificationPriority, string? sid)
    {
        PluginId = pluginId;
        NotificationId = notificationId;
        SystrayId = systrayId;
        NotificationPriority = notificationPriority;
        Sid = sid;
    }

    public Guid PluginId { get; set; }

    public Guid NotificationId { get; set; }

    public Guid SystrayId { get; set; }

    public NotificationPriority NotificationPriority { get; set; }

    public string? Sid { get; set; }
}
