namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the class object, which holds orchestration configuration.
    /// </summary>
    public class OrchestrationSchemaConfigurations
    {
        /// <summary>
        /// Gets or sets the cnfid.
        /// </summary>
        /// <value>The config id.</value>
        [JsonProperty(PropertyName = "Id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OrchestrationConfiguration"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "enab", NullValueHandling = NullValueHandling.Ignore)]
        public bool Enable { get; set; }

        /// <summary>
        /// Gets or sets the Duration Source Type. The payload is refreshed as per this option.
        /// </summary>
        /// <value>Duration Source Type.</value>
        [JsonProperty(PropertyName = "durtype", NullValueHandling = NullValueHandling.Ignore)]
        public int DurationType { get; set; }

        /// <summary>
        /// Gets or sets the time
        /// </summary>
        [JsonProperty(PropertyName = "time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }

        /// <summary>
        /// Gets or sets the Data Type IDs.
        /// </summary>
        /// <value>List of strings which represent Data Type IDs.</value>
        [JsonProperty(PropertyName = "did", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> DataTypeIDs { get; set; }
    }
}
