using System;

namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The proxy that an update operation goes through.
    /// </summary>
    public class ProxyInfo
    {
        public Uri Address { get; set; }

        public ProxyCredential Credential { get; set; }
    }
}
