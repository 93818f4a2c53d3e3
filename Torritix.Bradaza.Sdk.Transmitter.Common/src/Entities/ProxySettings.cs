using System.Net;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// The web proxy that a request goes through; none means the system default.
    /// </summary>
    public class ProxySettings
    {
        public IWebProxy Proxy { get; set; }
    }
}
