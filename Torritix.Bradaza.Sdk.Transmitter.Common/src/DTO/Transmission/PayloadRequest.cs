using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission
{
    /// <summary>
    /// A message for the event intake, with the metadata document it is sent as.
    /// </summary>
    public class PayloadRequest
    {
        public Message Message { get; set; }
        public ClientConfiguration Configuration { get; set; }
        public ApplicationProfile AppProfile { get; set; }
        public EventProfile EventProfile { get; set; }
        public string CorrelationId { get; set; }
        public string MessageMetadata { get; set; }
    }
}
