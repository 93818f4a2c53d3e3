namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class NCUpdateListData : TelemetryEvent
    {
        public string NCUpdateList { get; set; }
    }
}
