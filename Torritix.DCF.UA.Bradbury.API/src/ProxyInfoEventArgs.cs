using System;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// A proxy change that the update service tells of.
    /// </summary>
    public class ProxyInfoEventArgs : EventArgs
    {
        public ProxyAction Action { get; set; }

        public Uri Address { get; set; }

        public string Domain { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// The proxy password, protected for this machine.
        /// </summary>
        public string Credential { get; set; }
    }
}
