namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the routing policy to be followed while sending data to remote server. The definition is part of the configuration, which can be generated using the BRADAZAUploader console application.
    /// </summary>
    public class RoutingPolicy
    {
        /// <summary>
        /// Gets or sets the account name.
        /// </summary>
        /// <value>The Account name.</value>
        [JsonProperty(PropertyName = "acn", NullValueHandling = NullValueHandling.Include)]
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets the storage base address.
        /// </summary>
        /// <value>The Storage base address.</value>
        [JsonProperty(PropertyName = "saa", NullValueHandling = NullValueHandling.Include)]
        public string StorageBaseAddress { get; set; }
    }
}
