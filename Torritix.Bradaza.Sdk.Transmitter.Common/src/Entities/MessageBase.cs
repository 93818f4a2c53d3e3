using System.Collections.Generic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// What every upload carries: its schema, priority, classification and the token it is sent with.
    /// </summary>
    public abstract class MessageBase
    {
        public int SchemaId { get; set; }
        public int SchemaVersion { get; set; }
        public int Priority { get; set; }
        public int DataClassification { get; set; }
        public string Token { get; set; }
        public ProxySettings ProxySettings { get; set; }
        public int RetryCount { get; set; }
        public Dictionary<string, string> CustomPayloadMetadata { get; set; }

        /// <summary>
        /// The route of the message for the log, e.g. "'12:3:1:30'".
        /// </summary>
        public string ToRouteInfo() => $"'{SchemaId}:{SchemaVersion}:{Priority}:{DataClassification}'";
    }
}
