namespace NGA.Manager.Interfaces;

/// <summary>
/// A progress bar notification with buttons.
/// </summary>
public class NewProgressBarWithButtonsParameters : NewProgressBarParameters
{
    public List<string> Buttons { get; set; } = new();
}
