using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;

/// <summary>
/// The telemetry requests a registered client app makes of the agent: its events (<see cref="IPlatinum"/>),
/// the status of its transmissions and the proxy the transmissions go through.
/// </summary>
public interface IPlatinumClientRequestHandler : IPlatinum
{
    Task RegisterObserverAsync(ClientAppId clientAppId, IObserver<TransmissionStatus> observer, CancellationToken ct);

    Task SubscribeToTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default);

    Task UnsubscribeFromTransmissionUpdatesAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default);

    Task UnregisterObserverAsync(ClientAppId clientAppId, CancellationToken ct = default);

    Task<IEnumerable<TransmissionStatus>> GetCurrentTransmissionStatusAsync(ClientAppId clientAppId, CancellationToken ct = default);

    Task<TransmissionStatus> QueryCurrentTransmissionStatusAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct = default);

    Task ApplyProxySettingsAsync(PlatinumConfiguration platinumConfiguration, NetworkProxySettings proxySettings, CancellationToken ct = default);

    Task ResetProxySettingsAsync(PlatinumConfiguration platinumConfiguration, CancellationToken ct = default);

    Task<string> GetApplicationNameAsync(ClientAppId clientAppId, CancellationToken ct);

    Task<PluginCondition> CurrentConditionAsync();
}
