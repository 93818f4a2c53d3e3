using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    /// <summary>
    /// One message of a batch with its profiles, and what became of it.
    /// </summary>
    public class MessageUnit
    {
        public Message Message { get; set; }
        public ApplicationProfile AppProfile { get; set; }
        public EventProfile EventProfile { get; set; }
        public TransmissionActionResult TransmissionAction { get; set; }
    }
}
