namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// This class represents the endpoint configuration(s) retrieved from the BRADAZA Endpoint Configuration Service API.
    /// </summary>
    /// <example>
    /// {
    ///    "duurl": "https://billing",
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
    ///                    "cnfid": "...."
    ///                }
    ///                ]
    /// }
    /// </example>
    public class EndpointSchemaConfiguration
    {
        /// <summary>
        /// Gets or sets the duurl.
        /// </summary>
        /// <value>The duurl.</value>
        [JsonProperty(PropertyName = "duurl", NullValueHandling = NullValueHandling.Ignore)]
        public string DUUrl { get; set; }

        /// <summary>
        /// Gets or sets the configurations.
        /// </summary>
        [JsonProperty(PropertyName = "cnfs", NullValueHandling = NullValueHandling.Ignore)]
        public List<RoutingConfigurations> Configurations { get; set; }
    }
}
