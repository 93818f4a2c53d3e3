using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torritix.Client.Framework.Plugin.DeviceManager.RequestResponse
{
    /// <summary>
    /// Enhanced Device registration response
    /// </summary>
    [DataContract]
    public class EnhancedDeviceRegistrationResponse    
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>
        /// The device id.
        /// </value>
        [JsonProperty(PropertyName = "deviceId", Required = Required.Always)]
        [DataMember(Name = "deviceId", IsRequired = true)]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the tenant id.
        /// </summary>
        /// <value>
        /// The tenant id.
        /// </value>
        [JsonProperty(PropertyName = "tenantId", Required = Required.Always)]
        [DataMember(Name = "tenantId", IsRequired = true)]
        public string TenantId { get; set; }

        /// <summary>
        /// Gets or sets the device validations.
        /// </summary>
        /// <value>
        /// The device validations.
        /// </value>
        [JsonProperty(PropertyName = "deviceValidations", Required = Required.Always)]
        [DataMember(Name = "deviceValidations", IsRequired = true)]
        public int DeviceValidations { get; set; }

        /// <summary>
        /// Gets or sets the identity cert.
        /// </summary>
        /// <value>
        /// The identity cert.
        /// </value>
        [JsonProperty(PropertyName = "identityCert", Required = Required.Always)]
        [DataMember(Name = "identityCert", IsRequired = true)]
        public string IdentityCert { get; set; }

        /// <summary>
        /// Gets or sets the tenant public certificate.
        /// </summary>
        /// <value>
        /// The tenant public certificate.
        /// </value>
        [JsonProperty(PropertyName = "tenantPublicCert", Required = Required.Always)]
        [DataMember(Name = "tenantPublicCert", IsRequired = true)]
        public List<string> TenantPublicCert { get; set; }

        /// <summary>
        /// Gets or sets epoch datetime of server in seconds. This is required if we get an expired cert from server.
        /// So that, different task like local ekCert verification can be done based on server time.
        /// </summary>
        /// <value>
        /// The epoch date time of server.
        /// </value>
        [JsonProperty(PropertyName = "epochServerDateTime", Required = Required.Default)]
        [DataMember(Name = "epochServerDateTime", IsRequired = false)]
        public long EpochServerDateTime { get; set; }
    }
}
