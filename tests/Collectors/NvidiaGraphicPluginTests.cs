using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 140: the graphics collector of the one vendor, loaded by the collection manager's plugin wildcard. It reads the
/// adapters through the vendor's driver API and management library, bound at run time; neither is on this machine,
/// so there is no adapter to report, even for a named one.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class NvidiaGraphicPluginTests
{
    [Fact]
    public void LoadedByThePluginWildcardItOffersTheAdaptersAndFindsNoneWithoutTheDriverApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Plugin.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<NvidiaGraphicPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.NvidiaGraphicPlugin started", log);

            var dynamicId = new NvidiaGraphicDynamicInfo().Metadata.DatatypeId;
            var staticId = new NvidiaGraphicStaticInfo().Metadata.DatatypeId;
            Assert.Equal([dynamicId, staticId], collector.GetDatatypeMetadata().Select(m => m.DatatypeId).OrderBy(i => i == staticId));
            Assert.Empty(collector.CollectData(dynamicId, ItemId.All, CancellationToken.None));
            Assert.Empty(collector.CollectData(staticId, new ItemId("DiscreteGraphics_GPU0"), CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
