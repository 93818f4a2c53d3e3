using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common.PluginInterfaces.Transmission;

/// <summary>
/// The state of one transmission, by which transmitter, with its status message and the time the
/// state was last updated, where known.
/// </summary>
public class TransmissionStatus
{
    public TransmissionStatus(TransmissionId id, Transmitter transmitter, TransmissionState state, string message = null, DateTimeOffset? updatedTime = null)
    {
        Id = id;
        Transmitter = transmitter;
        State = state;
        Message = message;
        UpdatedTime = updatedTime;
    }

    public TransmissionId Id { get; }

    public Transmitter Transmitter { get; }

    public TransmissionState State { get; }

    public string Message { get; }

    public DateTimeOffset? UpdatedTime { get; }
}
