// Stands in for the external telemetry service's message client library (Torritix.Pla.P1.MessageClient.dll),
// which the update telemetry wrappers (163) load by its file name. It sends each event at once, as JSON,
// to the telemetry service stand-in at the address that the setting TORRITIX_PLATINUM_URL names; unset,
// there is no service, and events stay queued.
using System.Net;

namespace Torritix.Pla.P1.MessageClient;

public sealed class ProxySettings
{
    public Uri ProxyUri { get; set; }

    public string Username { get; set; }

    public string Password { get; set; }

    public string Domain { get; set; }

    public IWebProxy Proxy { get; set; }
}
