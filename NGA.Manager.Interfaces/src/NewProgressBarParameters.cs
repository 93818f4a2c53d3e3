namespace NGA.Manager.Interfaces;

/// <summary>
/// The text of a progress bar notification and its first state.
/// </summary>
public class NewProgressBarParameters : BodyParameters
{
    public double Progress { get; set; }

    public string? Status { get; set; }
}
