// Stands in for the external telemetry service's message client library (Torritix.Pla.P1.MessageClient.dll),
// which the update telemetry wrappers (163) load by its file name. It sends each event at once, as JSON,
// to the telemetry service stand-in at the address that the setting TORRITIX_PLATINUM_URL names; unset,
// there is no service, and events stay queued.

namespace Torritix.Pla.P1.MessageClient;

public sealed class MessageClientConfiguration
{
    public string WebSvcEndPoint { get; set; }

    public string SecretKey { get; set; }

    public string ApiKey { get; set; }

    /// <summary>
    /// Seconds a send may take.
    /// </summary>
    public int Timeout { get; set; } = 60;

    public bool IsValidConfiguration => !string.IsNullOrEmpty(WebSvcEndPoint) && !string.IsNullOrEmpty(ApiKey) && !string.IsNullOrEmpty(SecretKey);

    public ProxySettings UserProxy { get; set; }

    public string ApplicationVersion { get; set; }

    public SDKLogConfiguration SDKLogConfig { get; set; }

    public string FolderPath { get; set; }
}
