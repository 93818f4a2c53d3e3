using System;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// A pause of transmission under a key, kept until it expires.
    /// </summary>
    public class DisableTransmissionConfiguration
    {
        public string Id { get; set; }
        public DateTime ExpiryDateTime { get; set; }
    }
}
