namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class DownloadFailed : TelemetryEvent
    {
        public string FailureCode { get; set; }

        public string FileHash { get; set; }

        public string FileName { get; set; }

        public string FileSize { get; set; }

        public string ReleaseId { get; set; }

        public string Url { get; set; }
    }
}
