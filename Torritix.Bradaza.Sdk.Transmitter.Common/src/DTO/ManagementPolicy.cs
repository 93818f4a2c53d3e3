namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the management policy to be followed while sending data to remote server. The definition is part of the configuration, which can be generated using the BRADAZAUploader console application.
    /// </summary>
    public class ManagementPolicy
    {
        /// <summary>
        /// Gets or sets the Maximum size of the original file to be uploaded.
        /// </summary>
        [JsonProperty(PropertyName = "mofb", NullValueHandling = NullValueHandling.Include)]
        public long MaxOriginalFileSizeInBytes { get; set; }

        /// <summary>
        /// Gets or sets the maximum size of the compressed file to be uploaded.
        /// </summary>
        [JsonProperty(PropertyName = "mfb", NullValueHandling = NullValueHandling.Ignore)]
        public long MaxCompressedFileSizeInBytes { get; set; }

        /// <summary>
        /// Gets or sets the supported file type.
        /// </summary>
        [JsonProperty(PropertyName = "sft", NullValueHandling = NullValueHandling.Include)]
        public string SupportedFileTypes { get; set; }

        /// <summary>
        /// Gets or sets the file name type.
        /// </summary>
        [JsonProperty(PropertyName = "fnt", NullValueHandling = NullValueHandling.Ignore)]
        public int FileNameType { get; set; }
    }
}
