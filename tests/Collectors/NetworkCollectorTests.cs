using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 086: the network collector, loaded by the collection manager's wildcard beside the system notification plugin that
/// it requires. It reads the adapters of WMI's MSFT_NetAdapter (the stand-in's file here) into their fixed settings and
/// their live state, one record a device under the same item id.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class NetworkCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItReadsEachAdapterOnceIntoItsSettingsAndStateUnderOneItem()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<NetworkCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.NetworkCollector started", log);

            // Two rows of one device, and a wireless adapter.
            File.WriteAllText(wmi, """
                { "root\\StandardCimv2": { "MSFT_NetAdapter": [
                    { "Name": "Ethernet", "PnPDeviceID": "PCI\\VEN_8086&DEV_15F3\\1", "PermanentAddress": "001122334455", "NdisPhysicalMedium:uint32": 14, "Virtual": false,
                      "MediaConnectState:uint32": 1, "Speed:uint64": 1000000000, "InterfaceDescription": "Ethernet Controller" },
                    { "Name": "Ethernet 2", "PnPDeviceID": "PCI\\VEN_8086&DEV_15F3\\1", "PermanentAddress": "001122334455", "NdisPhysicalMedium:uint32": 14, "Virtual": false,
                      "MediaConnectState:uint32": 2, "Speed:uint64": 0, "InterfaceDescription": "Ethernet Controller" },
                    { "Name": "Wi-Fi", "PnPDeviceID": "PCI\\VEN_8086&DEV_2725\\2", "PermanentAddress": "66778899AABB", "NdisPhysicalMedium:uint32": 9, "Virtual": false,
                      "MediaConnectState:uint32": 2, "Speed:uint64": 0, "InterfaceDescription": "Wireless Adapter" } ] } }
                """);
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);

            var settings = collector.CollectData(new NetworkStaticInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None)
                .ToDictionary(i => i.ItemId, i => NetworkStaticInfo.Parser.ParseFrom(i.SerializedBlob));
            var states = collector.CollectData(new NetworkDynamicInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None)
                .ToDictionary(i => i.ItemId, i => NetworkDynamicInfo.Parser.ParseFrom(i.SerializedBlob));
            var ethernet = new ItemId("NetworkAdapter_PCI\\VEN_8086&DEV_15F3\\1");
            var wifi = new ItemId("NetworkAdapter_PCI\\VEN_8086&DEV_2725\\2");
            Assert.Equal([ethernet, wifi], settings.Keys);
            Assert.Equal([ethernet, wifi], states.Keys);
            Assert.Equal(("Ethernet", "001122334455", PhysicalMedium.WiredLan), (settings[ethernet].AdapterName, settings[ethernet].MACAddress, settings[ethernet].PhysicalMedium));
            Assert.Equal(PhysicalMedium.WirelessLan, settings[wifi].PhysicalMedium);
            Assert.Equal((true, 1000L), (states[ethernet].ConnectionStatus, states[ethernet].SpeedInMbps));
            Assert.False(states[wifi].ConnectionStatus);

            // A cellular adapter whose rows carry no permanent address is still reported.
            File.WriteAllText(wmi, """
                { "root\\StandardCimv2": { "MSFT_NetAdapter": [
                    { "Name": "Cellular", "PnPDeviceID": "USB\\VID_2CB7&PID_0007\\3", "NdisPhysicalMedium:uint32": 8, "Virtual": false,
                      "MediaConnectState:uint32": 1, "Speed:uint64": 0, "InterfaceDescription": "Mobile Broadband" } ] } }
                """);
            Assert.Equal([new ItemId("NetworkAdapter_USB\\VID_2CB7&PID_0007\\3")],
                collector.CollectData(new NetworkDynamicInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None).Select(i => i.ItemId));

            // The applications' traffic is only collected whole.
            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(new NetworkDataUsageInfo().Metadata.DatatypeId, ethernet, CancellationToken.None));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
        }
    }
}
