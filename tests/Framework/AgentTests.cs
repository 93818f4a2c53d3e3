using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Tests.Framework;

public class AgentTests
{
    private static (Agent Agent, string Log) RunAgent(PluginValidationSchema schema = PluginValidationSchema.None, bool adhoc = false)
    {
        var logs = Path.Combine(Path.GetTempPath(), "agent-tests-" + Guid.NewGuid());
        var config = new UnifiedAgentConfigWindows(Guid.NewGuid(), Guid.NewGuid(),
            adhoc ? UnifiedAgentPluginLoadBehavior.AdhocLoadingIgnorePluginOrder : UnifiedAgentPluginLoadBehavior.Ordered)
        {
            ProductName = "Tests",
            LogDirectory = logs,
            PluginWildcards = ["Torritix.Tests.dll"],
            AllowUnelevatedExecution = true,
            PluginValidationSchema = schema,
        };
        var agent = new Agent(config);
        var started = new ManualResetEventSlim();
        agent.PluginManager.PluginsStarted += (s, e) => started.Set();
        agent.StartThread();
        started.Wait(TimeSpan.FromSeconds(20));
        var log = File.ReadAllText(Directory.GetFiles(logs).Single());
        return (agent, log);
    }

    [Fact]
    public void RequiredPluginStartsFirstAndIsHandedToTheConstructor()
    {
        var (agent, _) = RunAgent();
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
        var (agent, log) = RunAgent();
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
        var (agent, _) = RunAgent();
        var disabled = agent.PluginManager.FindPluginByType<DisabledPlugin>();
        var provider = agent.PluginManager.FindPluginByType<ZProviderPlugin>();
        Assert.False(disabled.Started);
        Assert.True(provider.Started);

        agent.StopThread();
        Assert.False(provider.Started);
    }

    [Fact]
    public void AdhocLoadingIgnoresPluginOrder()
    {
        var (agent, _) = RunAgent(adhoc: true);
        var consumer = agent.PluginManager.FindPluginByType<AConsumerPlugin>();
        agent.StopThread();

        Assert.Null(consumer);
    }

    [Fact]
    public void ValidationSchemaRefusesAnUnsignedPluginAssembly()
    {
        var agent = new Agent(new UnifiedAgentConfig(Guid.NewGuid(), Guid.NewGuid())
        {
            ProductName = "Tests",
            LogDirectory = Path.Combine(Path.GetTempPath(), "agent-tests-" + Guid.NewGuid()),
            PluginWildcards = ["Torritix.Tests.dll"],
            AllowUnelevatedExecution = true,
            PluginValidationSchema = PluginValidationSchema.Windows,
            CertificateStores = ["Torritix Trust"],
        });
        agent.StartThread();
        agent.StopThread();

        Assert.Null(agent.PluginManager.FindPluginByType<ZProviderPlugin>());
        var log = File.ReadAllText(Directory.GetFiles(Agent.LogDirectoryOf(agent.AgentConfig)).Single());
        Assert.Contains("Plugin assembly Torritix.Tests.dll refused", log);
    }
}
