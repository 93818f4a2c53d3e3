using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Tpm2Lib;

namespace Torritix.Client.Framework.Plugin.DeviceManager.RequestResponse
{
    /// <summary>
    /// Challenge request from device to client
    /// </summary>
    [DataContract]
    public class ChallengeRequest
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
        /// Gets or sets the ek.
        /// </summary>
        /// <value>
        /// The ek.
        /// </value>
        [JsonProperty(PropertyName = "ek", Required = Required.Always)]
        [DataMember(Name = "ek", IsRequired = true)]
        public string Ek { get; set; }

        /// <summary>
        /// Gets or sets the rk.
        /// </summary>
        /// <value>
        /// The rk.
        /// </value>
        [JsonProperty(PropertyName = "rk", Required = Required.Always)]
        [DataMember(Name = "rk", IsRequired = true)]
        public string Rk { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChallengeRequest"/> class.
        /// </summary>
        public ChallengeRequest()
        {
            // Default empty constructor required for serializing
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChallengeRequest"/> class.
        /// </summary>
        /// <param name="serviceTag">The service tag.</param>
        /// <param name="ekPublic">Tpm public structure of the endorsement key</param>
        /// <param name="rkPublic">Tpm public structure of the registration key</param>
        /// <exception cref="ArgumentNullException">serviceTag - serviceTag is null or empty</exception>
        public ChallengeRequest(string serviceTag, TpmPublic ekPublic, TpmPublic rkPublic)
        {
            // Whitespace-only tags are rejected as well, and all three checks report
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(serviceTag))
            {
                throw new ArgumentNullException(nameof(serviceTag));
            }

            if (ekPublic == null)
            {
                throw new ArgumentNullException(nameof(ekPublic));
            }

            if (rkPublic == null)
            {
                throw new ArgumentNullException(nameof(rkPublic));
            }

            ServiceTag = serviceTag;
            // GetTpmRepresentation gives the marshalled TPM bytes of each public structure. Base64
            // keeps them JSON-safe, so the receiver must decode the base64 before parsing the TPM
            // structure.
            Ek = Convert.ToBase64String(ekPublic.GetTpmRepresentation());
            Rk = Convert.ToBase64String(rkPublic.GetTpmRepresentation());
        }
    }
}
