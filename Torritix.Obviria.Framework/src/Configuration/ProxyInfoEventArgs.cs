using System;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// A proxy change, as sent in a ProxyChanged notification.
    /// </summary>
    public class ProxyInfoEventArgs : EventArgs
    {
        public ProxyAction Action { get; set; }

        public Uri Address { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// The proxy password, encrypted.
        /// </summary>
        public string Credential { get; set; }
    }
}
