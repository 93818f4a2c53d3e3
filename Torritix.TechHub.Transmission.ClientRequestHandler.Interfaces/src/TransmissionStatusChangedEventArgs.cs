/*
 * Carries a transmission's status as event data by inheriting the base status type, adding no
 * members of its own.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Transmission
{
    public class TransmissionStatusChangedEventArgs : TransmissionStatus
    {
        /// <summary>
        /// Passes all four values unchanged to the base constructor.
        /// </summary>
        public TransmissionStatusChangedEventArgs(TransmissionId id, Transmitter transmitter, TransmissionState state, string statusMessage) : base(id, transmitter, state, statusMessage)
        {
        }
    }
}
