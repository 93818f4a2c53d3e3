using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 125: the WWAN collector plugin, loaded by the collection manager's wildcard. It reads the modems through the mobile
/// broadband COM classes of Windows, which this machine lacks: their class ids give no type here, so it finds no modem.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class WWANPluginTests
{
    [Fact]
    public void LoadedByThePluginWildcardItOffersTheModemDataAndReadsItThroughMobileBroadbandCom()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Plugin.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<WWANPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.WWANPlugin started", log);
            Assert.Equivalent(
                new[] { new WWANData().Metadata.DatatypeId, new WWANStaticData().Metadata.DatatypeId, new WWANDynamicData().Metadata.DatatypeId },
                collector.GetDatatypeMetadata().Select(m => m.DatatypeId));
            foreach (var id in collector.GetDatatypeMetadata().Select(m => m.DatatypeId))
            {
                Assert.Empty(collector.CollectData(id, ItemId.All, CancellationToken.None));
            }
        }
        finally
        {
            agent.StopThread();
        }
    }
}
