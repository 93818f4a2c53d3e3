using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 051: the fan collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin
/// that it requires. It reports each fan of the platform with its speeds, its state and its type mapped to the
/// sensor's, and the fans' names and types as static data.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class FanCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsNoFanWhereTheFirmwareIsNotAndRefusesAnUnknownFan()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.FanCollector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<FanCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.FanCollector started", log);

            Assert.Empty(collector.CollectData(new FanData().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(new FanStaticData().Metadata.DatatypeId, new ItemId("Fan_0"), CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void EachFanCarriesItsSpeedsAndItsMappedTypeAndStateOrUnknownWithTheRawNames()
    {
        IFan Fan(string itemId, string? name, FanType type, FanState state, int? speed) => CableCollectorTests.Fake<IFan>.Create(m => m.Name switch
        {
            "get_ItemId" => new ItemId(itemId),
            "get_Name" => name,
            "get_Type" => type,
            nameof(IFan.GetCurrentState) => state,
            nameof(IFan.GetCurrentSpeed) => speed,
            nameof(IFan.GetNominalSpeed) => speed + 600,
            nameof(IFan.GetSpeedTolerance) => speed is null ? null : 10,
            nameof(IFan.GetNumberValidSamples) => speed is null ? null : 5,
            _ => null,
        });
        var fans = new List<IFan> { Fan("Fan_0", "CPU Fan", FanType.CPUPrimary, FanState.Warning, 2400), Fan("Fan_1", null, FanType.Cpu, FanState.FanLowSpeed, null) };
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == nameof(ICommonPlatformServices.EnumerateFans) ? fans : null);

        var retriever = new FanDataRetriever(Log.Silent, cps);

        var data = retriever.GetAllFanInfo().Select(f => (f.ItemId.ToString(), f.Info)).ToList();
        Assert.Equal(("Fan_0", "CPU Fan", FanSensorType.CpuPrimaryMin, FanSensorState.Warning), (data[0].Item1, data[0].Info.Name, data[0].Info.Type, data[0].Info.State));
        Assert.Equal((2400, 3000, 10, 5, "CPUPrimary", "Warning"), (data[0].Info.CurrentSpeedInRPM, data[0].Info.NominalSpeedInRPM, data[0].Info.SpeedToleranceInPercentage, data[0].Info.NumberValidSamples, data[0].Info.TypeInText, data[0].Info.StateInText));
        Assert.Equal(["CPUPrimary"], data[0].Info.Capability);
        // A type or state that the maps lack is unknown, its name still told; a missing speed reads 0.
        Assert.Equal(("", FanSensorType.FanTypeUnknown, FanSensorState.FanStateUnknown, "Cpu", "FanLowSpeed", 0), (data[1].Info.Name, data[1].Info.Type, data[1].Info.State, data[1].Info.TypeInText, data[1].Info.StateInText, data[1].Info.CurrentSpeedInRPM));
        Assert.Equal([("Fan_0", "CPU Fan", FanSensorType.CpuPrimaryMin), ("Fan_1", "", FanSensorType.FanTypeUnknown)],
            retriever.GetAllFanStaticInfo().Select(f => (f.ItemId.ToString(), f.Info.Name, f.Info.Type)));
    }
}
