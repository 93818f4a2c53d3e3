using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Collectors;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 071: the thermal collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin
/// that it requires. It reports each thermal sensor of the platform under an id made of its location and its count
/// there, the CPU sockets' temperatures and the user-selected thermal mode read through the BIOS calling interface.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ThermalCollectorPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsNothingWhereTheFirmwareIsNotAndRefusesAnUnknownSensor()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ThermalCollectorPlugin.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<ThermalCollectorPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ThermalCollectorPlugin started", log);

            // The sensors and the thermal mode are read through the firmware, which this machine lacks.
            Assert.Empty(collector.CollectData(new ThermalInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Empty(collector.CollectData(new UserSelectableThermalTablesInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(new ThermalStaticInfo().Metadata.DatatypeId, new ItemId("Thermistor_Video_0"), CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void EachSensorIsCountedWithinItsLocationAndCarriesItsTrimmedNameAndReading()
    {
        IThermal Sensor(int index, ThermalType type, string name, int temperature) => CableCollectorTests.Fake<IThermal>.Create(m => m.Name switch
        {
            "get_Index" => index,
            "get_Type" => type,
            "get_Name" => name,
            nameof(IThermal.GetCurrentTemperatureReading) => new TemperatureInfo(temperature),
            _ => null,
        });
        var sensors = new List<IThermal> { Sensor(0, ThermalType.CpuInternalThermal, " CPU ", 61), Sensor(1, ThermalType.VideoThermal, "GPU", 55), Sensor(2, ThermalType.CpuInternalThermal, "CPU 2", 63) };
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == nameof(ICommonPlatformServices.EnumerateThermals) ? sensors : null);

        var retriever = new ThermalInfoRetriever(Log.Silent, cps);

        Assert.Equal(
            [("Thermistor_CpuInternal_0", "CPU", ThermalLocation.CpuInternal, 61), ("Thermistor_Video_0", "GPU", ThermalLocation.Video, 55), ("Thermistor_CpuInternal_1", "CPU 2", ThermalLocation.CpuInternal, 63)],
            retriever.GetAllThermalInfo()!.Select(i => (i.ItemId.ToString(), ThermalInfo.Parser.ParseFrom(i.SerializedBlob))).Select(i => (i.Item1, i.Item2.Description, i.Item2.Location, i.Item2.TemperatureInCelsius ?? 0)));
        Assert.Equal(["Thermistor_CpuInternal_0", "Thermistor_Video_0", "Thermistor_CpuInternal_1"], retriever.GetAllThermalStaticInfo()!.Select(i => i.ItemId.ToString()));
    }
}
