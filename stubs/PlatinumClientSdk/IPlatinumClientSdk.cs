// Stands in for the telemetry client SDK (Torritix.DTM.Client.Platinum), which is not in the tree: the
// interface by which a client finds the SDK's plugin in its agent, with the members its callers use, and that
// plugin (PlatinumClientSdkPlugin.cs).
using Torritix.DTM.Common;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Client.Platinum;

public interface IPlatinumClientSdk
{
    event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

    event EventHandler<TransmissionUpdatedEventArgs> TransmissionStatusUpdated;

    Task InitializeAsync(ClientAppId appId, InitializationOptions initializationOptions, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct);

    Task<TransmissionStatus> GetTransmissionStatusAsync(TransmissionId transmissionId, CancellationToken ct = default);

    Task SubscribeToTransmissionUpdatesAsync(TransmissionId transmissionId, CancellationToken ct = default);

    Task UnsubscribeFromTransmissionUpdatesAsync(TransmissionId transmissionId, CancellationToken ct = default);

    Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken ct = default);

    Task ResetProxySettingsAsync(CancellationToken ct = default);
}
