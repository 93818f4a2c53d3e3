using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 150: the smart card reader collector, loaded by the collection manager's wildcard `*Plugin.dll`. It lists the
/// smart-card-reader-class devices through SetupAPI and reads each reader through WinSCard, which this machine lacks,
/// so a collection fails there as the code is written.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SmartCardReaderPluginTests
{
    [Fact]
    public void LoadedByThePluginWildcardItOffersSmartCardReadersAndCollectsThemThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Plugin.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<SmartCardReaderPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SmartCardReaderPlugin started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new SmartCardReaderData().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
