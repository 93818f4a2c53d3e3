namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class BKCComplianceData : TelemetryEvent
    {
        public string PenetrationRate { get; set; }
    }
}
