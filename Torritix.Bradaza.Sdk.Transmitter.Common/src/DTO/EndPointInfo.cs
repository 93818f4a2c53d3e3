namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// The object holding end point information.
    /// </summary>
    public class EndPointInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the next API call should be disabled.
        /// </summary>
        public bool IsDisableNextAPICall { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the the duration to disable API call.
        /// </summary>
        public int DisableNextAPICallDurationInMin { get; set; }

        /// <summary>
        /// Gets or sets the upload Type
        /// </summary>
        [JsonProperty("upt")]
        public int UploadType { get; set; }

        /// <summary>
        /// Gets or sets the route type
        /// </summary>
        [JsonProperty("rot")]
        public int PayloadRouteType { get; set; }

        /// <summary>
        /// Gets or sets the event hub intake policy
        /// </summary>
        [JsonProperty("deip")]
        public DEventIntakePolicy DEventIntakePolicy { get; set; }

        /// <summary>
        /// Gets or sets the blob intake policy
        /// </summary>
        [JsonProperty("dbip")]
        public DBlobIntakePolicy DBlobIntakePolicy { get; set; }

        /// <summary>
        /// Gets or sets the size limit to send payload using event hubs.
        /// </summary>
        [JsonProperty("spb")]
        public long SmallPayloadSizeLimitInBytes { get; set; }

        /// <summary>
        /// Gets or sets the large payload upload policy.
        /// </summary>
        /// <value>LargePaylodUploadPolicy object.</value>
        [JsonProperty("lpp")]
        public LargePayloadUploadPolicy LargePayloadUploadPolicy { get; set; }

        /// <summary>
        /// Gets or sets the set of small payload upload policies based on locations.
        /// </summary>
        /// <value>Object collection.</value>
        [JsonProperty("spp")]
        public List<SmallPayloadUploadPolicy> SmallPayloadUploadPolicies { get; set; }

        /// <summary>
        /// Gets or sets the cache time in seconds
        /// </summary>
        [JsonProperty("tcs")]
        public int TokenCacheTimeInSeconds { get; set; }
    }
}
