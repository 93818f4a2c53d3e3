namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class RingIdAssigned : TelemetryEvent
    {
        public string RingId { get; set; }
    }
}
