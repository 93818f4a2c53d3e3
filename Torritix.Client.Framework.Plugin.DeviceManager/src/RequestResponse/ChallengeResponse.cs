using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Torritix.Client.Framework.Plugin.DeviceManager.RequestResponse
{
    /// <summary>
    /// Challenge response
    /// </summary>
    [DataContract]
    public class ChallengeResponse
    {
        /// <summary>
        /// Gets or sets the cipher random seed.
        /// </summary>
        /// <value>
        /// The cipher random seed.
        /// </value>
        [JsonProperty(PropertyName = "cipherRandomSeed", Required = Required.Always)]
        [DataMember(Name = "cipherRandomSeed", IsRequired = true)]
        public string CipherRandomSeed { get; set; }

        /// <summary>
        /// Gets or sets the integrity hmac.
        /// </summary>
        /// <value>
        /// The integrity hmac.
        /// </value>
        [JsonProperty(PropertyName = "integrityHmac", Required = Required.Always)]
        [DataMember(Name = "integrityHmac", IsRequired = true)]
        public string IntegrityHmac { get; set; }

        /// <summary>
        /// Gets or sets the cipher challenge.
        /// </summary>
        /// <value>
        /// The cipher challenge.
        /// </value>
        [JsonProperty(PropertyName = "cipherChallenge", Required = Required.Always)]
        [DataMember(Name = "cipherChallenge", IsRequired = true)]
        public string CipherChallenge { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChallengeResponse"/> class.
        /// </summary>
        public ChallengeResponse()
        {
            // Default empty constructor required for serializing
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChallengeResponse"/> class.
        /// </summary>
        /// <param name="encryptedRandomSeed">The encrypted random seed.</param>
        /// <param name="integrityHmac">The integrity hmac.</param>
        /// <param name="encryptedChallenge">The encrypted challenge.</param>
        public ChallengeResponse(byte[] encryptedRandomSeed, byte[] integrityHmac, byte[] encryptedChallenge)
        {
            // Each array must be non-null, because Convert.ToBase64String throws
            // ArgumentNullException on null. An empty array gives an empty string, and every 3
            // bytes become 4 characters, so a 32-byte HMAC becomes 44 characters with padding.
            CipherRandomSeed = Convert.ToBase64String(encryptedRandomSeed);
            IntegrityHmac = Convert.ToBase64String(integrityHmac);
            CipherChallenge = Convert.ToBase64String(encryptedChallenge);
        }
    }
}
