namespace NGA.Manager.Interfaces;

/// <summary>
/// The state of a progress bar: its value (0 to 1) and status text.
/// </summary>
public class UpdateProgressBarParameters
{
    public double Progress { get; set; }

    public string? Status { get; set; }
}
