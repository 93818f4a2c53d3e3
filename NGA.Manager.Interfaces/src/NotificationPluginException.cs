namespace NGA.Manager.Interfaces;

/// <summary>
/// A request to the notification plugin failed.
/// </summary>
public class NotificationPluginException : Exception
{
    public NotificationPluginException(string message) : base(message) { }

    public NotificationPluginException(string message, Exception inner) : base(message, inner) { }
}
