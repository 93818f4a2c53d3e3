using System;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The proxy that a caller asks an operation to use.
    /// </summary>
    public class ProxyInfo
    {
        public Uri Address { get; set; }

        public ProxyCredential Credential { get; set; }
    }
}
