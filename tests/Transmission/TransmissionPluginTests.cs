using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Transmission;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Transmission;

/// <summary>
/// 076, 164: the transmission client request handler and data manager plugins as the TechHub service's agent
/// loads them (every plugin assembly beside it, no validation schema).
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class TransmissionPluginTests
{
    [Fact]
    public void AgentLoadsTheTransmissionPluginsAndKeepsTheHandlerBackWithoutItsTransmissionManager()
    {
        // As in the service, the data manager's base class takes the agent of the process.
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Transmission.*.dll"]);
        agent.StopThread();

        // The handler requires the transmission manager without dynamic resolving.
        Assert.Contains($"Plugin Transmission Client Request Handler Plugin not created: the plugin {PluginInformation.Transmission.TransmissionManager.Id} that it requires is not loaded", log);
        // The data manager reads its registry key on construction, which is Windows-only.
        Assert.Contains("Plugin Transmission Data Manager Plugin (Torritix.TechHub.Transmission.TransmissionDataManager) failed to construct: System.NotSupportedException", log);
    }

    [Fact]
    public async Task HandlerRefusesCallersAndProxySettingsBeforeWaitingForItsStart()
    {
        using var process = new ProcessAgent();
        var handler = new ClientRequestHandler(process.Agent);

        // Only the DTM orchestrator may give the event time.
        await Assert.ThrowsAsync<UnauthorizedAccessException>(() => handler.TransmitDataAsync(new ClientAppId(Guid.NewGuid().ToString()), null, DateTimeOffset.Now, CancellationToken.None));
        await Assert.ThrowsAsync<ArgumentNullException>(() => handler.TransmitDataAsync(null, CancellationToken.None));
        await Assert.ThrowsAsync<ArgumentException>(() => handler.ApplyProxySettingsAsync(new NetworkProxySettings("proxy", 65536, null, null, null), CancellationToken.None));
        await Assert.ThrowsAsync<ArgumentException>(() => handler.ApplyProxySettingsAsync(new NetworkProxySettings("", 8080, null, null, null), CancellationToken.None));

        // A valid request waits for the start, which needs the transmission manager.
        using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => handler.ApplyProxySettingsAsync(new NetworkProxySettings("proxy", 8080, null, null, null), cts.Token));
    }
}
