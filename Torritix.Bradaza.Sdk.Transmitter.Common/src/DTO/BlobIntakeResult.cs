namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// This is the class holding blob  result object.
    /// </summary>
    public class BlobIntakeResult
    {
        /// <summary>
        /// Gets or sets blob path used to upload the data.
        /// </summary>
        [JsonProperty("bip")]
        public string BlobPath { get; set; }
    }
}
