// Stands in for the external telemetry service's message client library (Torritix.Pla.P1.MessageClient.dll),
// which the update telemetry wrappers (163) load by its file name. It sends each event at once, as JSON,
// to the telemetry service stand-in at the address that the setting TORRITIX_PLATINUM_URL names; unset,
// there is no service, and events stay queued.
namespace Torritix.Pla.P1.MessageClient;

public enum SentType
{
    /// <summary>
    /// The service took the event.
    /// </summary>
    Sent,

    /// <summary>
    /// The service could not be reached; the event waits in the queue for the next flush.
    /// </summary>
    Queued,
}

/// <summary>
/// The outcome of one event: its id, whether the service took it, and how.
/// </summary>
public sealed class LogEventResponse
{
    public string EUID { get; set; }

    public bool Success { get; set; }

    public SentType SentType { get; set; }
}
