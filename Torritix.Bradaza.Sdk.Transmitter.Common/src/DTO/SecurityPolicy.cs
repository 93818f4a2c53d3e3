namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the security policy to be followed while uploading/sending data.
    /// </summary>
    public class SecurityPolicy
    {
        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [JsonProperty(PropertyName = "sto")]
        public string SasToken { get; set; }
    }
}
