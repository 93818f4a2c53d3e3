using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// Upload Policy
    /// </summary>
    public class UploadPolicy
    {
        /// <summary>
        /// ContainerName
        /// </summary>
        [JsonProperty(PropertyName = "cnp")]
        public string ContainerName
        {
            // Used as the container name and as the first part of the blob path reported on
            // failure.
            set; get;
        }

        /// <summary>
        /// BlobPath
        /// </summary>
        [JsonProperty(PropertyName = "abp")]
        public string BlobPath
        {
            // Used as a composite format string; placeholders {0} to {3} are each filled with the
            // current UTC time, and a trailing "/" is added if missing.
            set; get;
        }

        /// <summary>
        /// EnabledUploadType
        /// </summary>
        [JsonProperty(PropertyName = "eut")]
        public int EnabledUploadType
        {
            // Compared with EnumTypes.EnabledUploadType; any value other than 3 or 4 uploads
            // directly.
            set; get;
        }

        /// <summary>
        /// Large Payload Transmission Type. Defaults to 1.
        /// </summary>
        [JsonProperty("lptt")]
        public int LargePayloadTransmissionType { get; set; } = 1;

        /// <summary>
        /// Storage Library Options
        /// </summary>
        [JsonProperty(PropertyName = "slo")]
        public StorageLibraryOptions StorageLibraryOptions
        {
            // Dereferenced without a null check by the direct upload and the client setup.
            set; get;
        }

        /// <summary>
        /// SplitMergeConfiguration
        /// </summary>
        [JsonProperty(PropertyName = "smo")]
        public SplitMergeOptions SplitMergeOptions
        {
            // Must be set for split-merge uploads, which otherwise throw ServicePolicyException.
            set; get;
        }
    }
}
