namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// The object holding end point information.
    /// </summary>
    public class SmallPayloadUploadPolicy
    {
        /// <summary>
        /// Gets or sets namespace url.
        /// </summary>
        /// <value>Namespace url.</value>
        [JsonProperty("nsu")]
        public string NamespaceUrl { get; set; }

        /// <summary>
        /// Gets or sets event hub name.
        /// </summary>
        /// <value>Event hub name.</value>
        [JsonProperty("ehn")]
        public string EventHubName { get; set; }

        /// <summary>
        /// Gets or sets security token.
        /// </summary>
        /// <value>Security token.</value>
        [JsonProperty("sto")]
        public string SASToken { get; set; }
    }
}
