/*
 * Carries serialization and cache settings that Newtonsoft.Json binds from short JSON keys,
 * leaving null string and nested values out when writing.
 */
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// SerializationConfiguration DTO.
    /// </summary>
    public class SerializationConfiguration
    {
        /// <summary>
        /// Expiry date time.
        /// </summary>
        public DateTime ExpiryDateTime
        {
            // Has no JsonProperty attribute, so Newtonsoft reads and writes it under its own
            // property name.
            get; set;
        }

        /// <summary>
        /// Cache lifetime in minutes, read from the ctm key and 0 when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "ctm", NullValueHandling = NullValueHandling.Ignore)]
        public int CacheTimeInMinutes
        {
            get; set;
        }

        [JsonProperty(PropertyName = "usecache", NullValueHandling = NullValueHandling.Ignore)]
        public bool ShouldUseCache
        {
            get; set;
        }

        [JsonProperty(PropertyName = "rulekey", NullValueHandling = NullValueHandling.Ignore)]
        public string? RuleKey
        {
            get; set;
        }

        [JsonProperty(PropertyName = "enab", NullValueHandling = NullValueHandling.Ignore)]
        public bool Enable
        {
            get; set;
        }

        /// <summary>
        /// SchemaConfigurations.
        /// </summary>

        [JsonProperty(PropertyName = "schms", NullValueHandling = NullValueHandling.Ignore)]
        public string? SchemaConfigurations
        {
            get; set;
        }

        /// <summary>
        /// The typed schema settings have no attribute, so they use the property name and are kept
        /// apart from the string under schms.
        /// </summary>
        public SerializationSchemaConfiguration? SchemaConfiguration
        {
            get; set;
        }
    }
}
