using System;

namespace Torritix.TechHub.Sdk.BaseClientSdk
{
    /// <summary>
    /// Event Args to relate the Torritix TechHub Validity
    /// </summary>
    public class DtpAvailabilityEventArgs : EventArgs
    {
        /// <summary>
        /// DTP Status
        /// </summary>
        public DtpStatus Status { get; }
        /// <summary>
        /// Instantiates a new <see cref="DtpAvailabilityEventArgs"/>
        /// </summary>
        /// <param name="dtpStatus">DTP Status</param>
        internal DtpAvailabilityEventArgs(DtpStatus dtpStatus)
        {
            // The internal constructor means only code inside this library raises availability
            // changes; callers only read the status.
            Status = dtpStatus;
        }
    }
}
