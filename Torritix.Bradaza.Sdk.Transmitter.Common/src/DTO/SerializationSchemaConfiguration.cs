/*
 * Pairs a serialization type with a list of per-id schema entries, both read from short JSON keys;
 * a missing cnfs key leaves Configurations null rather than empty.
 */
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// SerializationSchemaConfiguration configuration
    /// </summary>
    public class SerializationSchemaConfiguration
    {
        /// <summary>
        /// Serialization Type
        /// </summary>

        [JsonProperty(PropertyName = "sertype", NullValueHandling = NullValueHandling.Ignore)]
        public int SerializationType
        {
            get; set;
        }

        /// <summary>
        /// Configuration
        /// </summary>
        [JsonProperty(PropertyName = "cnfs", NullValueHandling = NullValueHandling.Ignore)]
        public List<SerializationSchemaConfigurations>? Configurations
        {
            get; set;
        }
    }
}
