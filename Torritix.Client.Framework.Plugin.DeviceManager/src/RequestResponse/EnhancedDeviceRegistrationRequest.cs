using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Torritix.Client.Framework.Plugin.DeviceManager.RequestResponse
{
    /// <summary>
    /// Please refer "Enhanced Security Device Registration Request (Apex)" web API documentation
    /// </summary>
    [DataContract]
    public class EnhancedDeviceRegistrationRequest     
    {
        /// <summary>
        /// Gets or sets the service tag.
        /// </summary>
        /// <value>
        /// The service tag.
        /// </value>
        [JsonProperty(PropertyName = "serviceTag", Required = Required.Always)]
        [DataMember(Name = "serviceTag", IsRequired = true)]
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets the challenge.
        /// </summary>
        /// <value>
        /// The challenge.
        /// </value>
        [JsonProperty(PropertyName = "challenge", Required = Required.Always)]
        [DataMember(Name = "challenge", IsRequired = true)]
        public string Challenge { get; set; }

        /// <summary>
        /// Gets or sets the tenant.
        /// </summary>
        /// <value>
        /// The tenant.
        /// </value>
        [JsonProperty(PropertyName = "tenant", Required = Required.Always)]
        [DataMember(Name = "tenant", IsRequired = true)]
        public string Tenant { get; set; }

        /// <summary>
        /// Gets or sets the CSR.
        /// </summary>
        /// <value>
        /// The CSR.
        /// </value>
        [JsonProperty(PropertyName = "csr", Required = Required.Always)]
        [DataMember(Name = "csr", IsRequired = true)]
        public string Csr { get; set; }

        /// <summary>
        /// Gets or sets the identity cert.
        /// </summary>
        /// <value>
        /// The identity cert.
        /// </value>
        [JsonProperty(PropertyName = "identityCert", Required = Required.AllowNull)]
        [DataMember(Name = "identityCert", IsRequired = false)]
        public string IdentityCert { get; set; }

        /// <summary>
        /// Gets or sets the ek rsa certificate.
        /// </summary>
        /// <value>
        /// The ek rsa certificate.
        /// </value>
        [JsonProperty(PropertyName = "ekRsaCertificate", Required = Required.AllowNull)]
        [DataMember(Name = "ekRsaCertificate", IsRequired = false)]
        public string EkRsaCertificate { get; set; }

        /// <summary>
        /// Gets or sets the ek ECC certificate.
        /// </summary>
        /// <value>
        /// The ek ECC certificate.
        /// </value>
        [JsonProperty(PropertyName = "ekEccCertificate", Required = Required.AllowNull)]
        [DataMember(Name = "ekEccCertificate", IsRequired = false)]
        public string EkEccCertificate { get; set; }

        /// <summary>
        /// Gets or sets the encryption key.
        /// </summary>
        /// <value>
        /// The encryption key.
        /// Base64 encoded string that is to be used for secure storage encryption
        /// </value>
        [JsonProperty(PropertyName = "encryptionKey", Required = Required.Always)]
        [DataMember(Name = "encryptionKey", IsRequired = true)]
        public string EncryptionKey { get; set; }
    }
}
