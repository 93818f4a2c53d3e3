using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// Called with the transmission, its transmitter and its new state each time a transmission's state changes.
/// </summary>
public delegate void TransmissionNotificationCallback(TransmissionId id, Transmitter transmitter, TransmissionState state);

/// <summary>
/// Lets a client follow the state of the bundles that the transmission executor sends.
/// </summary>
public interface IBundleTransmission
{
    void RegisterTransmissionStateChanged(TransmissionNotificationCallback func);
    void UnregisterTransmissionStateChanged(TransmissionNotificationCallback func);
}
