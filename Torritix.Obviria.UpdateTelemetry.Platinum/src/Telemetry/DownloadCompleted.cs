namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class DownloadCompleted : TelemetryEvent
    {
        public string FileHash { get; set; }

        public string FileName { get; set; }

        public string ReleaseId { get; set; }

        public string Url { get; set; }
    }
}
