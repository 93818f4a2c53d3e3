// Part of the telemetry client SDK stand-in (see IPlatinumClientSdk.cs): the SDK's agent plugin, whose id the
// update API plugin (012) requires. It hands each call to the telemetry client request handler
// (IPlatinumClientRequestHandler) of the same agent, for the client application that it was initialized for.
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Common;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Client.Platinum;

[Plugin(PluginId, "Telemetry Client SDK Plugin")]
public sealed class PlatinumClientSdkPlugin : IPlatinumClientSdk, IAgentPlugin, IObserver<TransmissionStatus>
{
    public const string PluginId = "{42634013-56b7-49ee-a4d6-15f8b83185bb}";
    private const string PluginVersion = "1.0.0";

    private readonly IAgent _agent;
    private PlatinumConfiguration _configuration;

    public PlatinumClientSdkPlugin(IAgent agent)
    {
        _agent = agent;
    }

    public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

    public event EventHandler<TransmissionUpdatedEventArgs> TransmissionStatusUpdated;

    private IPlatinumClientRequestHandler Handler =>
        _agent.FindPluginByType(typeof(IPlatinumClientRequestHandler)) as IPlatinumClientRequestHandler
        ?? throw new InvalidOperationException("No telemetry client request handler is loaded");

    private ClientAppId AppId => _configuration?.ClientInfo.ClientAppId ?? throw new InvalidOperationException("The SDK is not initialized");

    public async Task InitializeAsync(ClientAppId appId, InitializationOptions initializationOptions, CancellationToken ct = default)
    {
        var name = await Handler.GetApplicationNameAsync(appId, ct).ConfigureAwait(false);
        _configuration = new PlatinumConfiguration
        {
            ClientInfo = new ClientInformation(appId, name, PluginVersion),
            InitializationOptions = initializationOptions,
            PluginId = new Guid(PluginId),
            PluginVersion = PluginVersion,
        };
        await Handler.RegisterObserverAsync(appId, this, ct).ConfigureAwait(false);
        InitializationStateNotification?.Invoke(this, new InitializationStateEventArgs(true));
    }

    public Task<TransmissionId> LogEventAsync(string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct) =>
        Handler.LogEventAsync(_configuration ?? throw new InvalidOperationException("The SDK is not initialized"), eventTag, eventValue, dataClassificationId, transmissionOption, ct);

    public Task<TransmissionStatus> GetTransmissionStatusAsync(TransmissionId transmissionId, CancellationToken ct = default) =>
        Handler.QueryCurrentTransmissionStatusAsync(AppId, transmissionId, ct);

    public Task SubscribeToTransmissionUpdatesAsync(TransmissionId transmissionId, CancellationToken ct = default) =>
        Handler.SubscribeToTransmissionUpdatesAsync(AppId, transmissionId, ct);

    public Task UnsubscribeFromTransmissionUpdatesAsync(TransmissionId transmissionId, CancellationToken ct = default) =>
        Handler.UnsubscribeFromTransmissionUpdatesAsync(AppId, transmissionId, ct);

    public Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken ct = default) =>
        Handler.ApplyProxySettingsAsync(_configuration, proxySettings, ct);

    public Task ResetProxySettingsAsync(CancellationToken ct = default) =>
        Handler.ResetProxySettingsAsync(_configuration, ct);

    void IObserver<TransmissionStatus>.OnNext(TransmissionStatus value) => TransmissionStatusUpdated?.Invoke(this, new TransmissionUpdatedEventArgs(value));

    void IObserver<TransmissionStatus>.OnError(Exception error)
    {
    }

    void IObserver<TransmissionStatus>.OnCompleted()
    {
    }

    public AgentPluginInfo GetAgentPluginInfo() => new AgentPluginInfo
    {
        PluginName = "Telemetry Client SDK Plugin",
        PluginGuid = new Guid(PluginId),
        PluginVersion = PluginVersion,
        PluginApiVersion = PluginVersion,
    };

    public void OnStartPlugin()
    {
    }

    public void OnStopPlugin()
    {
        if (_configuration != null)
        {
            Handler.UnregisterObserverAsync(AppId).GetAwaiter().GetResult();
        }
    }
}
