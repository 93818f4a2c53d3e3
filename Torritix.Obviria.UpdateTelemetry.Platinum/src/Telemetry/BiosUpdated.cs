namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class BiosUpdated : TelemetryEvent
    {
        public string InstalledVersion { get; set; }

        public string ReleaseId { get; set; }

        public string ArgList { get; set; }

        public string SystemID { get; set; }

        public string Attempt { get; set; }

        public string Session { get; set; }
    }
}
