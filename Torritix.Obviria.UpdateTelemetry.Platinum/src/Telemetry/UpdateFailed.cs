namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class UpdateFailed : TelemetryEvent
    {
        public string ComponentId { get; set; }

        public string ComponentType { get; set; }

        public string InstalledVersion { get; set; }

        public string ReleaseId { get; set; }

        public string ExecutionReturnCode { get; set; }

        public string CustomReturnData { get; set; }

        public string CustomCatalog { get; set; }

        public string SystemID { get; set; }

        public string RingEnabled { get; set; }
    }
}
