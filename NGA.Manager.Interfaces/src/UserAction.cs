namespace NGA.Manager.Interfaces;

/// <summary>
/// A user acted on a notification (clicked it or one of its buttons).
/// </summary>
public class UserAction
{
    public Guid PluginId { get; set; }

    public Guid NotificationId { get; set; }

    public string Sid { get; set; } = string.Empty;

    /// <summary>The button or action that the user chose.</summary>
    public string? Action { get; set; }
}
