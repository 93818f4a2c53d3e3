using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 042: the Bluetooth collector, loaded by the collection manager's wildcard. Its static, dynamic and connected-device
/// data start from the Bluetooth devices that SetupAPI lists, which this machine lacks, so each collection fails there
/// as the code is written.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BluetoothCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItOffersItsThreeDatatypesAndCollectsThemThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<BluetoothCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BluetoothCollector started", log);

            DatatypeId[] offered = [new BluetoothStaticInfo().Metadata.DatatypeId, new BluetoothDynamicInfo().Metadata.DatatypeId, new ConnectedBluetoothStaticData().Metadata.DatatypeId];
            Assert.Equal(offered.OrderBy(i => i.ToString()), collector.GetDatatypeMetadata().Select(m => m.DatatypeId).OrderBy(i => i.ToString()));
            foreach (var datatypeId in offered)
            {
                Assert.Throws<DllNotFoundException>(() => collector.CollectData(datatypeId, ItemId.All, CancellationToken.None));
            }
        }
        finally
        {
            agent.StopThread();
        }
    }
}
