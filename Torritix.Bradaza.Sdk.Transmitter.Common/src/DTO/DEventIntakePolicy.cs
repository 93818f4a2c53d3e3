namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// Class for EventIntakePolicy
    /// </summary>
    public class DEventIntakePolicy
    {
        /// <summary>
        /// Gets or sets eventHub url
        /// </summary>
        [JsonProperty("url")]
        public string URL { get; set; }
    }
}
