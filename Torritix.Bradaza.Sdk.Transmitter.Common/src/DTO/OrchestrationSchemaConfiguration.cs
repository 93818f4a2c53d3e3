namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the class object, which holds orchestration configuration.
    /// </summary> 
    public class OrchestrationSchemaConfiguration
    {
        /// <summary>
        /// Gets or sets the configurations.
        /// </summary>
        [JsonProperty(PropertyName = "cnfs", NullValueHandling = NullValueHandling.Ignore)]
        public List<OrchestrationSchemaConfigurations> Configurations { get; set; }
    }
}
