using System;
using Google.Protobuf;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// simple wrapper class to deliveried Bios collection data
    /// </summary>
    public class BiosLogEx
    {
        /// <summary>
        /// normailized entry data
        /// </summary>
        public string InstanceId { get; set; }
        
        /// <summary>
        /// collection time
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }

        /// <summary>
        /// platform log entry
        /// </summary>
        public IMessage Data { get; set; }

        /// <summary>
        /// Raw bytes kept next to the parsed message.
        /// </summary>
        public byte[] RawBuffer{ get; set; }

        /// <summary>
        /// Entry is not read by the collector plugin; only InstanceId, CollectionTime and Data are
        /// passed on.
        /// </summary>
        public BiosLogEntry Entry { get; set; }
    }
}
