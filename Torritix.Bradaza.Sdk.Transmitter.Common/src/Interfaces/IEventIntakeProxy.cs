using System.Threading;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces
{
    /// <summary>
    /// Sends one message with its metadata to the event intake service.
    /// </summary>
    public interface IEventIntakeProxy
    {
        Task<IntakeResult> SendEventAsync(PayloadRequest payloadRequest, CancellationToken token);

        Task<EventHubUploadResult> UploadMessageAsync(ClientConfiguration configuration, DEventIntakePolicy endpoint, Message message, string messageMetadata, ApplicationProfile appProfile, EventProfile eventProfile, CancellationToken token, string correlationId, ProxySettings clientProxySettings = null);
    }
}
