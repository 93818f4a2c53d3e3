using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 064: the security product collector plugin, loaded by the collection manager's wildcard. It reads the firewall,
/// antivirus and anti-spyware products of the security center from WMI (the stand-in's file here) and their enabled
/// and up-to-date bits from the product state.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SecurityProductPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsTheProductsOfEachTypeWithTheirStateBits()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.SecurityProductPlugin.dll"]);
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<SecurityProductPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SecurityProductPlugin started", log);
            var id = new SecurityProductInfo().Metadata.DatatypeId;
            void Wmi(string spywareTimestamp) => File.WriteAllText(wmi, $$"""
                { "ROOT\\SecurityCenter2": {
                    "AntiVirusProduct": [ { "displayName": "Shield", "productState:uint32": 397568, "pathToSignedProductExe": "shield.exe", "timestamp": "Mon, 01 Jul 2024 10:00:00 GMT" } ],
                    "FirewallProduct": [ { "displayName": "Wall", "productState:uint32": 4112, "timestamp": "Mon, 01 Jul 2024 10:00:00 GMT" } ],
                    "AntiSpywareProduct": [ { "displayName": "Spy", "productState:uint32": 0, "timestamp": "{{spywareTimestamp}}" } ] } }
                """);
            Wmi("Mon, 01 Jul 2024 10:00:00 GMT");
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);

            var all = collector.CollectData(id, ItemId.All, CancellationToken.None).Select(i => (i.ItemId, Data: SecurityProductInfo.Parser.ParseFrom(i.SerializedBlob))).ToList();
            Assert.Equal(["Firewall_Wall", "AntiVirus_Shield", "Spyware_Spy"], all.Select(i => i.ItemId.ToString()));
            // 0x061100: "11" is enabled and "00" up to date; 0x001010 is enabled and out of date; 0 is off and up to date.
            Assert.Equal([(true, false), (true, true), (false, true)], all.Select(i => (i.Data.IsEnabled, i.Data.IsUpToDate)));
            var antivirus = all[1].Data;
            Assert.Equal(("shield.exe", SecurityProductType.AntiVirus, 397568u, new DateTime(2024, 7, 1, 10, 0, 0, DateTimeKind.Utc)),
                (antivirus.PathToSignedProductExe, antivirus.Type, antivirus.ProductState, antivirus.Timestamp.ToDateTime()));
            Assert.Equal(["SecurityProduct", "Software", "AntiVirus"], antivirus.Capability);

            // A type is asked for by its name in any case; an unknown type is no item.
            Assert.Equal("Wall", SecurityProductInfo.Parser.ParseFrom(Assert.Single(collector.CollectData(id, new ItemId("firewall"), CancellationToken.None)).SerializedBlob).Name);
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(id, new ItemId("Router"), CancellationToken.None));

            // A product whose time cannot be read fails its type's query, and with it the whole collection.
            Wmi("");
            Assert.Throws<InvalidOperationException>(() => collector.CollectData(id, ItemId.All, CancellationToken.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(id, new ItemId("Spyware"), CancellationToken.None));
            Assert.Single(collector.CollectData(id, new ItemId("AntiVirus"), CancellationToken.None));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
        }
    }
}
