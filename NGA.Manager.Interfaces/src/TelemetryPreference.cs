namespace NGA.Manager.Interfaces;

/// <summary>
/// The telemetry preference, stored as JSON under the telemetry preference id: whether the user takes part in
/// the customer experience improvement program, that is, consents to telemetry.
/// </summary>
public class TelemetryPreference
{
    public bool CustomerExperienceImprovement { get; set; }
}
