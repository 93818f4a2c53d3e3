using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 033: the graphics collector of the other vendor, loaded by the collection manager's plugin wildcard. It reads the
/// adapters through the vendor's display library and its device library (001); the driver is not on this machine, so
/// neither starts, there is no adapter to report, and a named one is unknown.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AmdGraphicPerfCollectorTests
{
    [Fact]
    public void LoadedByThePluginWildcardItFindsNoAdapterWithoutTheDriverAndRefusesANamedOne()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<AmdGraphicPerfPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.AmdGraphicPerfPlugin started", log);

            var dynamicId = new AmdGraphicDynamicInfo().Metadata.DatatypeId;
            var staticId = new AmdGraphicStaticInfo().Metadata.DatatypeId;
            Assert.Equal([dynamicId, staticId], collector.GetDatatypeMetadata().Select(m => m.DatatypeId).OrderBy(i => i == staticId));
            Assert.Empty(collector.CollectData(dynamicId, ItemId.All, CancellationToken.None));
            Assert.Empty(collector.CollectData(staticId, ItemId.All, CancellationToken.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(staticId, new ItemId("DiscreteGraphics_GPU0"), CancellationToken.None));
            Assert.Contains("failed to initialize AMD's ADL library", process.Log);
            Assert.Contains("InitGpuTuners: An exception occurred: atiadlxx.dll is not on this machine", process.Log);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
