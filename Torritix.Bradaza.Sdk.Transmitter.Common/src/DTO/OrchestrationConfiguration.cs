namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// The class defines the orchestration configuration, which is retrieved from Orchestration Configuration API 
    /// </summary>
    /// <example>
    /// {
    ///    "rulekey": "<b>RuleVal4</b>",
    ///    "enab": <b>true</b>,
    ///    "cnfs": [
    ///                {
    ///                    "enab": true,
    ///                    "durtype": 1,
    ///                    "tm": "<b>apprietstttyy</b>",
    ///                    "did": [1,2,3]
    ///                },
    ///                {
    ///                    "enab": "..."
    ///                }
    ///            ],
    ///    "ctm": <b>500000</b>,
    ///    "srtm": 1.0,
    ///    "srid": ""
    /// }
    /// </example>
    public class OrchestrationConfiguration
    {
        /// <summary>
        /// Gets or sets the expiry DateTime of orchestration configuration.
        /// Note: This is a user generated property and got populated when fetched from the orchestration Configuration API. It's optional to use this and it's just a place holder for the consumers.
        /// </summary>
        /// <value>Expiry DateTime.</value>
        public DateTime ExpiryDateTime { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating the cache time
        /// </summary>
        /// <value>The Caching time period.</value>
        [JsonProperty(PropertyName = "ctm", NullValueHandling = NullValueHandling.Ignore)]
        public int CacheTimeInMinutes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether transmitter should use orchestration configuration from cache or not.
        /// </summary>
        [JsonProperty(PropertyName = "usecache", NullValueHandling = NullValueHandling.Ignore)]
        public bool ShouldUseCache { get; set; }

        /// <summary>
        /// Gets or sets the key. Based on the key set the configuration service will provide the orchestration configuration.
        /// </summary>
        [JsonProperty(PropertyName = "rulekey", NullValueHandling = NullValueHandling.Ignore)]
        public string RuleKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OrchestrationConfiguration"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "enab", NullValueHandling = NullValueHandling.Ignore)]
        public bool Enable { get; set; }

        /// <summary>
        /// Gets or sets the schema configurations.
        /// </summary>
        [JsonProperty(PropertyName = "schms", NullValueHandling = NullValueHandling.Ignore)]
        public string SchemaConfigurations { get; set; }

        /// <summary>
        /// Gets or sets the schema configurations.
        /// </summary>
        /// <value>The configurations.</value>
        public OrchestrationSchemaConfiguration SchemaConfiguration { get; set; }
    }
}
