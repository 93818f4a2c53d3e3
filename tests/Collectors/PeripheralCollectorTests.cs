using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 062: the peripheral collector, loaded by the collection manager's wildcard. It gathers the monitors, Bluetooth,
/// audio, camera, keyboard, mouse, printer and USB devices of the other collectors' retrievers into one snapshot and
/// tells each internal, external or virtual from the SetupAPI device list, which this machine lacks, so a collection
/// fails there as the code is written.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PeripheralCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItOffersOnePeripheralSnapshotAndReadsTheDeviceListThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<PeripheralCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.PeripheralCollector started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new PeripheralInfo().Metadata.DatatypeId, metadata.DatatypeId);
            // The snapshot is one item: a query for a single device is refused.
            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(metadata.DatatypeId, new ItemId("PeripheralInfo"), CancellationToken.None));
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
