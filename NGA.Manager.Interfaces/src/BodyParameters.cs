namespace NGA.Manager.Interfaces;

/// <summary>
/// The text of a notification.
/// </summary>
public class BodyParameters
{
    public string? Title { get; set; }

    public string? Body { get; set; }
}
