namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    public class DownloadStarted : TelemetryEvent
    {
        public string FileName { get; set; }

        public string ReleaseId { get; set; }

        public string Url { get; set; }
    }
}
