using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    /// <summary>
    /// One event: who collected it, when, and under which telemetry id. The transmitter is this SDK
    /// unless the caller names another.
    /// </summary>
    public class EventProfile
    {
        public string CollectingAgent { get; set; }
        public string CollectingVersion { get; set; }
        public string TransmitterAgent { get; set; } = "Bradaza Transmitter";
        public string TransmitterVersion { get; set; } = ApplictionHelper.SDKAppVersion;
        public string EventDateTime { get; set; }
        public string TelemetryID { get; set; }
        public string RequestId { get; set; }
        public string BundleId { get; set; }
    }
}
