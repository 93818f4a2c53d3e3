using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Framework;

/// <summary>
/// The agents here load the tests' client SDK plugins, which make their agent the agent of the process.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AgentTests
{
    [Fact]
    public void RequiredPluginStartsFirstAndIsHandedToTheConstructor()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"]);
        var consumer = agent.PluginManager.FindPluginByType<AConsumerPlugin>();
        var provider = agent.PluginManager.FindPluginByType<IProvider>();
        agent.StopThread();

        Assert.Same(provider, consumer.Provider);
        lock (TestPlugin.StartOrder)
        {
            Assert.True(TestPlugin.StartOrder.LastIndexOf(nameof(ZProviderPlugin)) < TestPlugin.StartOrder.LastIndexOf(nameof(AConsumerPlugin)));
        }
    }

    [Fact]
    public void PluginWithoutItsRequiredPluginIsNotCreatedUnlessItResolvesDynamically()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.Tests.dll"]);
        var orphan = agent.PluginManager.FindPluginByType<OrphanPlugin>();
        var dynamic = agent.PluginManager.FindPluginByType<DynamicOrphanPlugin>();
        agent.StopThread();

        Assert.Null(orphan);
        Assert.Contains("Plugin Orphan not created", log);
        Assert.NotNull(dynamic);
    }

    [Fact]
    public void DisabledPluginIsCreatedButNotStarted()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"]);
        var disabled = agent.PluginManager.FindPluginByType<DisabledPlugin>();
        var provider = agent.PluginManager.FindPluginByType<ZProviderPlugin>();
        Assert.False(disabled.Started);
        Assert.True(provider.Started);

        agent.StopThread();
        Assert.False(provider.Started);
    }

    [Fact]
    public void AdhocLoadingStillCreatesEachPluginAfterThePluginsItRequires()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"], adhoc: true);
        var consumer = agent.PluginManager.FindPluginByType<AConsumerPlugin>();
        var provider = agent.PluginManager.FindPluginByType<IProvider>();
        agent.StopThread();

        Assert.Same(provider, consumer.Provider);
    }

    [Fact]
    public void ValidationSchemaRefusesAnUnsignedPluginAssembly()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"], PluginValidationSchema.Windows);
        agent.StopThread();

        Assert.Null(agent.PluginManager.FindPluginByType<ZProviderPlugin>());
        var log = AgentRunner.ReadLog(agent);
        Assert.Contains("Plugin assembly Torritix.Tests.dll refused", log);
    }
}
