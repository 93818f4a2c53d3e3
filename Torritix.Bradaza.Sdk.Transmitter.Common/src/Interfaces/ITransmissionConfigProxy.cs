using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces
{
    /// <summary>
    /// Fetches the transmission configuration from the transmission service.
    /// </summary>
    public interface ITransmissionConfigProxy
    {
        Task<TransmissionConfigInfo?> LoadTransmissionConfigAsync(ClientConfiguration clientConfiguration, string token, TransmissionConfigRequestBody transmissionConfigRequest, ProxySettings? clientProxy = null, bool forceRefresh = false);

        Task<SerializationConfiguration?> LoadSerializationConfigAsync(ClientConfiguration clientConfiguration, string token, TransmissionConfigRequestBody transmissionConfigRequest, ProxySettings? clientProxy = null);

        Task<EndpointConfiguration?> LoadEndpointConfigAsync(ClientConfiguration clientConfiguration, string token, TransmissionConfigRequestBody transmissionConfigRequest, ProxySettings? clientProxy = null);

        Task<OrchestrationConfiguration?> LoadOrchestrationConfigAsync(ClientConfiguration clientConfiguration, string token, TransmissionConfigRequestBody transmissionConfigRequest, ProxySettings? clientProxy = null);
    }
}
