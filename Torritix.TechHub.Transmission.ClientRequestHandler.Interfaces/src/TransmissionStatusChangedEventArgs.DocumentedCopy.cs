using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.PluginInterfaces.Status;
using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// The event args for the <see cref="ITransmissionStatus.TransmissionStatusChanged"/> event.
    /// <para>
    /// This class provides access to the new status for the transmission.
    /// </para>
    /// </summary>
    public class TransmissionStatusChangedEventArgs : TransmissionStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransmissionStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="id">The transmission identifier.</param>
        /// <param name="transmitter">The transmitter.</param>
        /// <param name="state">The state.</param>
        /// <param name="statusMessage">The status message.</param>
        public TransmissionStatusChangedEventArgs(TransmissionId id, Transmitter transmitter, Common.TransmissionState state, string statusMessage) : 
                                                            base(id, transmitter, state, statusMessage, null)
        {
        }
    }
}
