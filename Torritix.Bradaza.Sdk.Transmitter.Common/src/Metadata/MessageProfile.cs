using System;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    public class MessageProfile
    {
        public Guid EventUniqueId { get; set; }
        public DateTime EventSentUtc { get; set; }
        public long OriginalSizeBytes { get; set; }
    }
}
