namespace NGA.Manager.Interfaces;

/// <summary>
/// The latest answer of a user's systray about a notification.
/// </summary>
public enum LatestResponseType
{
    /// <summary>The systray carried out the operation.</summary>
    Acknowledged,
    /// <summary>The systray could not carry out the operation.</summary>
    Failed,
    /// <summary>The user acted on the notification.</summary>
    UserInitiated,
}
