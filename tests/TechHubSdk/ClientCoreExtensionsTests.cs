using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Tests.TechHubSdk;

[Collection(ProcessAgentCollection.Name)]
public class ClientCoreExtensionsTests
{
    [Fact]
    public void RunAgentHandsTheArgumentsToThePluginsAndStopsOnTheShutdownEvent()
    {
        var config = new UnifiedAgentConfig(Guid.NewGuid(), Guid.NewGuid())
        {
            ProductName = "Tests",
            LogDirectory = Path.Combine(Path.GetTempPath(), "agent-tests-" + Guid.NewGuid()),
            PluginWildcards = ["none.dll"],
            AllowUnelevatedExecution = true,
        };
        var run = Task.Run(() => config.RunAgent(["UseSwitchLogger"], registerForShutdown: true));
        var until = DateTime.UtcNow.AddSeconds(20);
        while ((AgentInstance.Current is not Agent { AgentConfig: var c } || c != config) && DateTime.UtcNow < until)
        {
            Thread.Sleep(20);
        }

        var agent = (Agent)AgentInstance.Current;
        Assert.Equal(new[] { "UseSwitchLogger" }, agent.DynamicValueGet("args"));
        agent.RaiseEvent(new EventManagerArgs("{C6A8D545-C650-4833-AEE1-354CD8F89116}"));
        Assert.True(run.Wait(TimeSpan.FromSeconds(10)));
    }
}
