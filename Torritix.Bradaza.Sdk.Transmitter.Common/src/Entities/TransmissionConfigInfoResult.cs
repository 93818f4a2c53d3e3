using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    public class TransmissionConfigInfoResult
    {
        public TransmissionConfigInfo TransmissionConfig { get; set; }

        public bool IsSuccess { get; set; }
    }
}
