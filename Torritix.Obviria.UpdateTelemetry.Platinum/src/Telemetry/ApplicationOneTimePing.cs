namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class ApplicationOneTimePing : TelemetryEvent
    {
    }
}
