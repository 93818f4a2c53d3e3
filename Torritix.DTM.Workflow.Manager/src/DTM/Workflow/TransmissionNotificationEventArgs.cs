/*
 * Holds event data about one transmission: its id, transmitter and state, all settable.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
namespace Torritix.DTM.Workflow;

public class TransmissionNotificationEventArgs : EventArgs
{
    public TransmissionId Id { get; set; }
    public Transmitter Transmitter { get; set; }
    public TransmissionState State { get; set; }
}
