using Google.Protobuf;
using System;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Because this method should not return an invalid value in case of exceptions, it is not possible to determine the 'CollectionTime' from the method. Therefore, custom Data types in the plugin can be utilized to capture the 'CollectionTime'.
    /// </summary>
    public class BiosIqEx
    {
        /// <summary>
        /// The unique instance ID returned by SMBios.
        /// </summary>
        public string InstanceId { get; set; }
        /// <summary>
        /// It will be set by the collector plugin.
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }
        /// <summary>
        /// Holds the protobuf message that the collectors cast to the concrete datatype they serve.
        /// </summary>
        public IMessage Data { get; set; }
    }
}
