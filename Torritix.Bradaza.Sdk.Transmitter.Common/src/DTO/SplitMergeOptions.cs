using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// Split and Merge Configuration
    /// </summary>
    public class SplitMergeOptions
    {
        /// <summary>
        /// Chunksize in Bytes
        /// </summary>
        [JsonProperty(PropertyName = "csb")]
        public long ChunkSizeInBytes
        {
            // Must fit in an int: the split-merge upload casts this to int, so larger values
            // overflow.
            get; set;
        }

        /// <summary>
        /// TimeOut in seconds
        /// </summary>
        [JsonProperty(PropertyName = "tos")]
        public int TimeOutInSeconds
        {
            // Read here only as configuration; the split-merge upload takes its timeout from
            // StorageLibraryOptions instead.
            get; set;
        }

        /// <summary>
        /// Retry Count
        /// </summary>
        [JsonProperty(PropertyName = "rcn")]
        public int RetryCount
        {
            get; set;
        }
    }
}
