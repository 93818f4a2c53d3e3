using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 156: the printer collector plugin, loaded by the collection manager's wildcard. It pairs the printers of WMI (the
/// stand-in's file here) with their drivers, then reads the driver versions through SetupAPI, which this machine lacks.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PrinterCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItRefusesAMachineWithoutPrintersAndReadsDriverVersionsThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<PrinterPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.PrinterPlugin started", log);
            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new PrinterData().Metadata.DatatypeId, metadata.DatatypeId);

            // A printer without a driver entry counts as a failed query.
            File.WriteAllText(wmi, """
                { "root\\cimv2": { "Win32_Printer": [ { "DeviceID": "Office", "Name": "Office", "DriverName": "Laser Driver" } ],
                                   "Win32_PrinterDriver": [] } }
                """);
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);
            Assert.Throws<NotSupportedException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));

            File.WriteAllText(wmi, """
                { "root\\cimv2": { "Win32_Printer": [ { "DeviceID": "Office", "Name": "Office", "DriverName": "Laser Driver" } ],
                                   "Win32_PrinterDriver": [ { "Name": "Laser Driver,3,Windows x64", "DriverPath": "laser.dll" } ] } }
                """);
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
        }
    }
}
