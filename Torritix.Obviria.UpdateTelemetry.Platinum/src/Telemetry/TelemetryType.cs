namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    /// <summary>
    /// The shape of a forwarded event: Complex carries the event's data by name.
    /// </summary>
    public enum TelemetryType
    {
        Complex,
    }
}
