using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using Status = Torritix.TechHub.Datatypes.ServiceStatus.Types.StatusType;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 068: the system collector, loaded by the collector plugin wildcard beside the CommonPlatformServices plugin that it
/// requires. It reports the service's start once and its running state at each collection, and reads the system's
/// identity from the firmware's tables, with a service tag made of a maker code for other makers' machines.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SystemCollectorPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItReportsTheServiceStartOnceAndItsStateAtEachCollection()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.SystemCollectorPlugin.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<SystemCollectorPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SystemCollectorPlugin started", log);
            var id = new ServiceStatus().Metadata.DatatypeId;
            List<Status> Collect(string item) =>
                collector.CollectData(id, new ItemId(item), CancellationToken.None).Select(i => ServiceStatus.Parser.ParseFrom(i.SerializedBlob).Status).ToList();

            Assert.Equal([Status.Started, Status.Exiting], Collect("ServiceStatus"));
            Assert.Equal([Status.Exiting], Collect("ServiceStatus"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Collect("Other"));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Theory]
    [InlineData("Torritix Inc.", "ABC12", "ABC12")]
    [InlineData("LENOVO", "ABC12", "LEN-ABC12")]
    [InlineData("Zeta Systems", "", "MSC")]
    [InlineData("", "", "")]
    public void TheServiceTagOfAnotherMakersMachineIsItsMakerCodeAndSerialNumber(string manufacturer, string serial, string tag)
    {
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        File.WriteAllText(wmi, $$"""{ "root\\cimv2": { "Win32_ComputerSystem": [ { "Manufacturer": "{{manufacturer}}" } ] } }""");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);
        try
        {
            var smBios = CableCollectorTests.Fake<ISmBios>.Create(m => m.Name switch
            {
                nameof(ISmBios.GetSystemServiceTag) => serial,
                nameof(ISmBios.GetAssetTag) => " ",
                _ => null,
            });
            var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == "get_SmBiosInstance" ? smBios : null);

            var bios = new SystemInformationBiosDataRetriever(cps);

            Assert.Equal((tag, manufacturer, null), (bios.GetSystemServiceTag(), bios.GetSystemManufacturer(), bios.GetAssetTag()));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
        }
    }
}
