namespace NGA.Manager.Interfaces;

/// <summary>
/// The text of a notification and the labels of its buttons.
/// </summary>
public class NewNotificationWithButtonsParameters : BodyParameters
{
    public List<string> Buttons { get; set; } = new();
}
