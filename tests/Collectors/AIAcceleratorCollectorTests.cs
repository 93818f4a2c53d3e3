using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 160: the AI accelerator collector, loaded by the collection manager's wildcard. It lists the devices of the NPU
/// and display setup classes through SetupAPI, which this machine lacks, so a collection fails there as the code is
/// written.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AIAcceleratorCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItOffersTheAcceleratorsAndListsThemThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<AIAcceleratorCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.AIAcceleratorCollector started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new AIAcceleratorStaticInfo().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
