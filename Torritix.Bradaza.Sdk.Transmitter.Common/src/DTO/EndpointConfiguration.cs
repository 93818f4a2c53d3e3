namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System;
    using System.ComponentModel;
    using Newtonsoft.Json;

    /// <summary>
    /// The class defines the endpoint configuration, which is retrieved from the BRADAZA Endpoint Configuration Service API 
    /// </summary>
    /// <example>
    /// {
    ///    "rulekey": "<b>RuleVal4</b>",
    ///    "enab": <b>true</b>,
    ///    "cnfs": [
    ///                {
    ///                    "cnfid": "Rule1-RuleVal4-Config-1475163783",
    ///                    "enab": true,
    ///                    "type": 1,
    ///                    "val": "<b>apprietstttyy</b>",
    ///                    "opr": 0,
    ///                    "agg": 0,
    ///                    "aggrtr": 2147483647,
    ///                    "aggrpd": 5.0
    ///                },
    ///                {
    ///                    "cnfid": "..."
    ///                }
    ///            ],
    ///    "ctm": <b>500000</b>,
    ///    "srtm": 1.0,
    ///    "srid": ""
    /// }
    /// </example>
    public class EndpointConfiguration
    {
        /// <summary>
        /// Gets or sets the expiry DateTime of endpoint configuration.
        /// Note: This is a user generated property and got populated when fetched from the BRADAZA Endpoint Configuration Service API. It's optional to use this and it's just a place holder for the consumers.
        /// </summary>
        /// <value>Expiry DateTime.</value>
        public DateTime ExpiryDateTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the cache time
        /// </summary>
        /// <value>The Caching time period.</value>
        [JsonProperty(PropertyName = "ctm", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(1440)]
        public int CacheTimeInMinutes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether transmitter should use end point configuration from cache or not.
        /// </summary>
        [JsonProperty(PropertyName = "usecache", NullValueHandling = NullValueHandling.Ignore)]
        public bool ShouldUseCache { get; set; }

        /// <summary>
        /// Gets or sets the key. Based on the key set the configuration service will provide the end point routing configuration.
        /// For example: Rule Key: "BYOD2 for ProdTelemetry" will give the endpoint for ProductTelemetry for BYOD2 service tag.
        /// </summary>
        /// <value>The key.</value>
        [JsonProperty(PropertyName = "rulekey", NullValueHandling = NullValueHandling.Ignore)]
        public string RuleKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EndpointConfiguration"/> is enabled.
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
        /// Gets or sets the schema configuration.
        /// </summary> 
        /// <value>The configurations.</value>
        public EndpointSchemaConfiguration SchemaConfiguration { get; set; }
    }
}
