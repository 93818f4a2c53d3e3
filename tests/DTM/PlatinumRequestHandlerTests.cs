using Torritix.DTM.Platinum.ClientRequestHandler;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.DTM;

/// <summary>
/// 182: the telemetry request handler that the TechHub service loads (constructed and started beside the
/// transmission manager); it checks a client's request, waits for its start (the transmission data manager, which
/// fails to construct off Windows), and then queues the client's event with the transmission manager.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PlatinumRequestHandlerTests
{
    private static readonly PlatinumConfiguration Configuration = new()
    {
        ClientInfo = new ClientInformation(ClientAppId.New(), "Tests", "1.0"),
        PluginId = Guid.NewGuid(),
        PluginVersion = "1.0",
    };

    [Fact]
    public async Task HandlerRefusesABadRequestAtOnceAndHoldsAGoodOneUntilItsStart()
    {
        using var process = new ProcessAgent();
        IPlatinumClientRequestHandler handler = new PlatinumRequestHandler(process.Agent);

        await Assert.ThrowsAsync<ArgumentNullException>(() => handler.LogEventAsync(null, "tag", DataClassificationId.Diagnostic));
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => handler.ApplyProxySettingsAsync(Configuration, new NetworkProxySettings("proxy", 65536, null, null, null)));
        await Assert.ThrowsAsync<ArgumentException>(() => handler.ApplyProxySettingsAsync(Configuration, new NetworkProxySettings("", 8080, null, null, null)));

        using var wait = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => handler.LogEventAsync(Configuration, "tag", DataClassificationId.Diagnostic, wait.Token));
    }
}
