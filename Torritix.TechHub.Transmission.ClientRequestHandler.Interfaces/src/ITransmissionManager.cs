using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// The transmission manager plugin: queues data for the transmitters, keeps the status of each
    /// transmission for its observers and subscribers, and holds the privacy mode and proxy settings.
    /// </summary>
    public interface ITransmissionManager : IAgentPlugin, IInitializationNotificationSupport, IDisposable
    {
        Task<TransmissionId> TransmitDataAsync(BaseTransmissionData data, CancellationToken ct);

        Task<TransmissionId> TransmitDataAsync(BaseTransmissionData data, DateTimeOffset eventCreateTime, CancellationToken ct);

        Task RegisterObserverAsync(ClientAppId clientAppId, IObserver<TransmissionStatus> observer, CancellationToken ct = default);

        Task SubscribeToTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default);

        Task UnsubscribeFromTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default);

        Task UnregisterObserverAsync(ClientAppId clientAppId, CancellationToken ct = default);

        Task<IEnumerable<TransmissionStatus>> GetCurrentTransmissionStatusAsync(ClientAppId clientAppId, CancellationToken ct);

        Task<TransmissionStatus> QueryCurrentTransmissionStatusAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct);

        Task<TransmissionStatus> CancelTransmissionAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken cancellationToken);

        Task SetTransmissionPrivacyModeAsync(TransmissionPrivacyMode privacyMode, CancellationToken cancellationToken);

        Task<TransmissionPrivacyMode> GetTransmissionPrivacyModeAsync(CancellationToken ct);

        Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken ct);

        Task ResetProxySettingsAsync(CancellationToken ct);
    }
}
