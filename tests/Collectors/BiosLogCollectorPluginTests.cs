using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Exceptions;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 041: the BIOS log collector, loaded by the collector wildcard beside the CommonPlatformServices plugin that it
/// requires. It decodes the firmware's 16-byte power, progress, thermal and LED log entries newer than the last collection.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BiosLogCollectorPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItTakesOnlyAllItemsAndReadsTheLogThroughTheFirmware()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.BiosLogCollectorPlugin.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<BiosLogCollectorPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BiosLogCollectorPlugin started", log);
            var id = new ProgressBiosLog().Metadata.DatatypeId;

            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(id, new ItemId("BiosProgressLog_0"), CancellationToken.None));
            // The platform services give no BIOS log without the firmware, and the retriever reads it unchecked.
            Assert.Throws<NullReferenceException>(() => collector.CollectData(id, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    // 2021-06-15 10:30:45, local time, packed into bytes 4 to 7 of an entry.
    private static readonly byte[] Stamp = [45 | 2 << 6, 30 | 1 << 6, 10 | 5 << 5, 15 | 2 << 5];
    private static readonly DateTime Time = new DateTime(2021, 6, 15, 10, 30, 45, DateTimeKind.Local).ToUniversalTime();

    private static IBiosLogInstance Entry(BiosLogType type, params byte[] code) =>
        CableCollectorTests.Fake<IBiosLogInstance>.Create(m => m.Name switch
        {
            "get_Type" => type,
            "get_RawBuffer" => code.Concat(new byte[4 - code.Length]).Concat(Stamp).Concat(new byte[8]).ToArray(),
            _ => null,
        });

    private class BiosLog(Dictionary<BiosLogType, List<IBiosLogInstance>> entries) : IBiosLog
    {
        public List<IBiosLogInstance> EnumerateBiosLogByType(BiosLogType type) => entries.GetValueOrDefault(type)!;
        public bool ClearBiosLog() => false;
        public List<ushort> GetProgressCode(bool current = false, bool pwrEvent = false) => [];
        public bool SetProgressCode(int index, ushort setCode) => false;
    }

    [Fact]
    public void EntriesAreDecodedWithTheirTablesAndTimeAndOldOrForeignOnesAreLeftOut()
    {
        var biosLog = new BiosLog(new()
        {
            [BiosLogType.Progress] = [Entry(BiosLogType.Progress, 0x1f, 0x10, 0x16, 0x1a), Entry(BiosLogType.Power, 0x16)],
            [BiosLogType.Thermal] = [Entry(BiosLogType.Thermal, 0x03)],
            [BiosLogType.Power] = [Entry(BiosLogType.Power, 0x99)],
        });
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == "get_BiosLogInstance" ? biosLog : null);
        var retriever = new BiosLogRetriever(Log.Silent, cps);

        // The power entry in the progress log is left out; bytes 2 and 3 of a progress entry are its power and LED codes.
        var progress = (ProgressBiosLog)Assert.Single(retriever.GetProgressData(Time)).Data;
        Assert.Equal((ProgressEventCode)0x101f, progress.EventCode);
        Assert.Equal(("BiosProgressLog_0", "Progress Memory Test, Pwr off due to 4-second power button press, Led Successful boot", Time),
            (progress.Attributes.Name, progress.Attributes.Description, progress.Attributes.Timestamp.ToDateTime()));
        // Each set bit of a thermal code adds its event.
        Assert.Equal("Thermal Fan 1 stopped & Critical temperature shutdown", ((ThermalBiosLog)Assert.Single(retriever.GetThermalData(Time)).Data).Attributes.Description);
        Assert.Equal("Power Unknown", ((PowerBiosLog)Assert.Single(retriever.GetPowerData(Time)).Data).Attributes.Description);
        // Entries logged before the last collection were collected then.
        Assert.Empty(retriever.GetPowerData(Time.AddSeconds(1)));
        Assert.Empty(retriever.GetBiosLedData(Time));
    }
}
