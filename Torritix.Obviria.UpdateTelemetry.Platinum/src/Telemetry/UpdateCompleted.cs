namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class UpdateCompleted : TelemetryEvent
    {
        public string ComponentId { get; set; }

        public string ComponentType { get; set; }

        public string InstalledVersion { get; set; }

        public string ReleaseId { get; set; }

        public string ExecutionReturnCode { get; set; }

        public string CustomReturnData { get; set; }

        public string ArgList { get; set; }

        public string CustomCatalog { get; set; }

        public string SystemID { get; set; }

        public string RingEnabled { get; set; }

        public string Attempt { get; set; }

        public string Session { get; set; }
    }
}
