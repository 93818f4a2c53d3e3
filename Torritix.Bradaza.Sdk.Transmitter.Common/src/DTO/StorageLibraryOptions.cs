/*
 * Holds the transfer, retry and timeout settings that BlobStorage applies to its uploads, bound
 * from three-letter JSON keys.
 */
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// Storage Options
    /// </summary>
    public class StorageLibraryOptions
    {
        /// <summary>
        /// BlobThresholdInBytes
        /// </summary>
        [JsonProperty(PropertyName = "btb")]
        public long BlobThresholdInBytes
        {
            // Used as the SDK's InitialTransferSize, so payloads up to this size go in one
            // request.
            set; get;
        }

        /// <summary>
        /// ChunkSizeInBytes
        /// </summary>
        [JsonProperty(PropertyName = "csb")]
        public long ChunkSizeInBytes
        {
            set; get;
        }

        /// <summary>
        /// ParallelThreadCount
        /// </summary>
        [JsonProperty(PropertyName = "ptc")]
        public int ParallelThreadCount
        {
            // Caps the number of parallel piece transfers in the SDK-managed upload.
            set; get;
        }

        /// <summary>
        /// TimeOutInSeconds
        /// </summary>
        [JsonProperty(PropertyName = "tos")]
        public int TimeOutInSeconds
        {
            // Applied as the per-try network timeout on both upload paths.
            set; get;
        }

        /// <summary>
        /// RetryCount
        /// </summary>
        [JsonProperty(PropertyName = "rcn")]
        public int RetryCount
        {
            // Sets MaxRetries on every client BlobStorage builds and is also shown in failure
            // messages.
            set; get;
        }
    }
}
