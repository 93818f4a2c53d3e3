namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class ApplicationHeartbeat : TelemetryEvent
    {
    }
}
