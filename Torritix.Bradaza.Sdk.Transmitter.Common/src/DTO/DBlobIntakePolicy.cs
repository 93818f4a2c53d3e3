namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// Class for BlobStorageIntakePolicy
    /// </summary>
    public class DBlobIntakePolicy
    {
        /// <summary>
        /// Gets or sets eventHub url
        /// </summary>
        [JsonProperty("url")]
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the management policy.
        /// </summary>
        /// <value>The ServiceManagementPolicy configuration object.</value>
        [JsonProperty("smp")]
        public ManagementPolicy ServiceManagementPolicy { get; set; }

        /// <summary>
        /// Gets or sets the storage library options.
        /// </summary>
        [JsonProperty("slo")]
        public StorageLibraryOptions StorageLibraryOptions { get; set; }
    }
}
