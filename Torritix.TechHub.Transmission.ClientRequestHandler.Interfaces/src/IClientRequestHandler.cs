using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// The transmission client request handler plugin, published for clients: it checks that the client is
    /// registered and hands each request to the transmission manager.
    /// </summary>
    public interface IClientRequestHandler : IAgentPlugin, IAppRegistration, IStreamingSupport, IDataStreaming,
        IInitializationNotificationSupport, ISecureFileStoreClient
    {
        /// <summary>
        /// Queues the data of a registered client for transmission.
        /// </summary>
        Task<TransmissionId> TransmitDataAsync(BaseTransmissionData dataUnit, CancellationToken ct);

        /// <summary>
        /// Queues the data for transmission with the time that it was created; for the DTM orchestrator only.
        /// </summary>
        Task<TransmissionId> TransmitDataAsync(ClientAppId clientAppId, BaseTransmissionData dataUnit, DateTimeOffset eventCreateTime, CancellationToken ct);

        /// <summary>
        /// Uploads the file at the given path.
        /// </summary>
        Task<TransmissionId> FileUploadAsync(string path, ClientInformation clientInformation, TransmissionConfiguration? transmissionConfiguration,
            IEnumerable<KeyValuePair<string, string>> appMetadata, string requestId, CancellationToken ct = default);

        /// <summary>
        /// Registers an observer of the status of the client's transmissions.
        /// </summary>
        Task RegisterObserverAsync(ClientAppId clientAppId, IObserver<TransmissionStatus> observer, CancellationToken ct);

        /// <summary>
        /// Removes the client's observer and its subscriptions.
        /// </summary>
        Task UnregisterObserverAsync(ClientAppId clientAppId, CancellationToken ct = default);

        /// <summary>
        /// The current status of one transmission.
        /// </summary>
        Task<TransmissionStatus> QueryCurrentTransmissionStatusAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct);
    }
}
