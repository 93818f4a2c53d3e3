namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the class object, which holds routing configuration.
    /// </summary>
    /// <example>  
    ///                  {
    ///                     "cnfid": "Rule1-RuleVal4-Config-1475163783",
    ///                     "enab": true,
    ///                     "type": 1,
    ///                     "val": "apprietstttyy",
    ///                     "opr": 0,
    ///                     "agg": 0,
    ///                     "aggrtr": 2147483647,
    ///                     "aggrpd": 5.0
    ///                 }
    /// </example>
    public class RoutingConfigurations
    {
        /// <summary>
        /// Gets or sets the cnfid.
        /// </summary>
        /// <value>The config id.</value>
        [JsonProperty(PropertyName = "Id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the duurl.
        /// </summary>
        /// <value>The duurl.</value>
        [JsonProperty(PropertyName = "duurl", NullValueHandling = NullValueHandling.Ignore)]
        public string DUUrl { get; set; }
    }
}
