using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 106: the LAN collector plugin, loaded by the collection manager's wildcard. It reads the physical Ethernet adapters
/// of WMI's MSFT_NetAdapter (the stand-in's file here) and joins each to this machine's network interface of the same
/// description for its link state.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class LANPluginTests
{
    [Fact]
    public void LoadedByThePluginWildcardItReadsTheEthernetAdaptersAndTheLinkOfTheirInterface()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Plugin.dll"]);
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<LANPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.LANPlugin started", log);
            Assert.Equal(2, collector.GetDatatypeMetadata().Count());

            // The loopback interface stands for the adapter's interface; a virtual adapter, a wireless one and one
            // without a component id are left out.
            var loopback = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .First(i => i.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback).Description;
            File.WriteAllText(wmi, $$"""
                { "root\\StandardCimv2": { "MSFT_NetAdapter": [
                    { "InterfaceName": "ethernet_32768", "Virtual": false, "ComponentID": "PCI\\VEN_8086&DEV_15F3", "PnPDeviceID": "PCI\\VEN_8086&DEV_15F3\\1",
                      "InterfaceDescription": "{{loopback}}", "PermanentAddress": "001122334455", "MediaConnectState:uint32": 1, "Speed:uint64": 2500000000 },
                    { "InterfaceName": "ethernet_32769", "Virtual": true, "ComponentID": "ROOT\\VMS", "PnPDeviceID": "ROOT\\VMS\\0", "InterfaceDescription": "Virtual", "PermanentAddress": "00AA" },
                    { "InterfaceName": "wireless_32768", "Virtual": false, "ComponentID": "PCI\\VEN_8086&DEV_2725", "PnPDeviceID": "PCI\\W", "InterfaceDescription": "Wi-Fi", "PermanentAddress": "00BB" },
                    { "InterfaceName": "ethernet_32770", "Virtual": false, "PnPDeviceID": "USB\\X", "InterfaceDescription": "No component", "PermanentAddress": "00CC" } ] } }
                """);
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);

            var item = Assert.Single(collector.CollectData(new LANStaticData().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Equal(new ItemId("Lan_PCI\\VEN_8086&DEV_15F3\\1"), item.ItemId);
            var lan = LANStaticData.Parser.ParseFrom(item.SerializedBlob);
            Assert.Equal((loopback, "00:11:22:33:44:55"), (lan.Name, lan.MACAddress));
            Assert.Equal(["Ethernet", "Network Card", "PCI"], lan.Capability);

            var link = LANDynamicData.Parser.ParseFrom(Assert.Single(collector.CollectData(new LANDynamicData().Metadata.DatatypeId, ItemId.All, CancellationToken.None)).SerializedBlob);
            Assert.Equal((2500L, true), (link.SpeedInMbps, link.ConnectionStatus));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(new LANStaticData().Metadata.DatatypeId, new ItemId("Lan_Other"), CancellationToken.None));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
        }
    }
}
