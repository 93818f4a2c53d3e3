/*
 * Describes one transmission configuration group: a group key, an on/off flag, and optional
 * serialization, orchestration and endpoint settings. Each is bound from a short JSON key and left
 * out of the output when null.
 */
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// Configuration Info.
    /// </summary>
    public class TransmissionConfigInfo
    {

        /// <summary>
        /// Transmission Configuration Group Key
        /// </summary>

        [JsonProperty(PropertyName = "cnfgrpkey", NullValueHandling = NullValueHandling.Ignore)]
        public string? ConfigurationGroupKey
        {
            get; set;
        }


        /// <summary>
        /// Enable transmission flag.
        /// </summary>
        [JsonProperty(PropertyName = "enab", NullValueHandling = NullValueHandling.Ignore)]
        public bool Enable
        {
            // If the enab key is absent, the flag keeps its default of false.
            get; set;
        }

        /// <summary>
        /// Serialization configuration.
        /// </summary>

        [JsonProperty(PropertyName = "sercnf", NullValueHandling = NullValueHandling.Ignore)]
        public SerializationConfiguration? SerializationConfig
        {
            // The nested object under the sercnf key stays null when the key is absent.
            get; set;
        }

        /// <summary>
        /// Orchestartion configuration.
        /// </summary>

        [JsonProperty(PropertyName = "orccnf", NullValueHandling = NullValueHandling.Ignore)]
        public OrchestrationConfiguration? OrchestrationConfig
        {
            get; set;
        }

        /// <summary>
        /// Endpoint configuration
        /// </summary>

        [JsonProperty(PropertyName = "roucnf", NullValueHandling = NullValueHandling.Ignore)]
        public EndpointConfiguration? EndpointConfiguration
        {
            get; set;
        }
    }
}
