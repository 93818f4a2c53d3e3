using Torritix.DTM.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.DTM;

/// <summary>
/// 175: the DTM client request handler beside the TechHub service, which hands a client's workflow requests to the
/// workflow manager and its bundle requests to the orchestrator; the service holds neither here.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ClientRequestHandlerTests
{
    [Fact]
    public async Task ServiceKeepsTheHandlerBackWithoutTheWorkflowManagerAndItsRequestsWaitForBoth()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.DTM.ClientRequestHandler.dll"]);
        agent.StopThread();
        Assert.Contains("Plugin DTM Client Request Handler Plugin not created: the plugin {689DA439-A15C-4DD5-BB45-5D3732EF6DC0} that it requires is not loaded", log);

        IClientRequestHandler handler = new Torritix.DTM.ClientRequestHandler.ClientRequestHandler(process.Agent);
        using var wait = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => handler.GetBundleIdAsync(ClientAppId.New(), DateTime.Now, wait.Token));
    }
}
