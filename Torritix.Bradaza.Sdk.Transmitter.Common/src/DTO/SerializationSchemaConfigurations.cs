/*
 * Maps one schema id to a serialization type under the same sertype key as its parent; a missing
 * sertype leaves the type at 0.
 */
using Newtonsoft.Json;
using System;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// Serialization schema configuration
    /// </summary>
    public class SerializationSchemaConfigurations
    {

        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty(PropertyName = "Id", NullValueHandling = NullValueHandling.Ignore)]
        public string? Id
        {
            get; set;
        }

        /// <summary>
        /// Serialization Type
        /// </summary>

        [JsonProperty(PropertyName = "sertype", NullValueHandling = NullValueHandling.Ignore)]
        public int SerializationType
        {
            get;set;
        }
    }
}
