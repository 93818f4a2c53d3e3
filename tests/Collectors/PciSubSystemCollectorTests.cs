using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 061: the PCI subsystem collector, loaded by the collection manager's wildcard. It collects the whole subsystem as
/// one item, walking the PCI devices that SetupAPI lists, which this machine lacks.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PciSubSystemCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItRefusesOneItemAndWalksThePciDevicesThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<PciSubSystemCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.PciSubSystemCollector started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new PciSubSystemInfo().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(metadata.DatatypeId, new ItemId("Pcie_0"), CancellationToken.None));
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
