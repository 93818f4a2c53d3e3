// Part of the telemetry client SDK stand-in (see IPlatinumClientSdk.cs): a transmission's new status.
using Torritix.TechHub.Common.PluginInterfaces.Transmission;

namespace Torritix.DTM.Client.Platinum;

public class TransmissionUpdatedEventArgs : EventArgs
{
    public TransmissionUpdatedEventArgs(TransmissionStatus status)
    {
        Status = status;
    }

    public TransmissionStatus Status { get; }
}
