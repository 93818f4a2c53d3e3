using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 039: the BIOS IQ collector, loaded by the collector plugin wildcard beside the CommonPlatformServices plugin that it
/// requires. It reads the pre-boot events' JSON records from the platform's sources, gives events without a valid log
/// time the boot time plus a second each, and clears the sources.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BiosIqCollectorPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItReadsThePrebootEventsThroughTheFirmware()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.BiosIqCollectorPlugin.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<BiosIqCollectorPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BiosIqCollectorPlugin started", log);
            // The pre-boot events come through the firmware's WMI class, which this machine lacks.
            var error = Assert.ThrowsAny<Exception>(() => collector.CollectData(new BiosIqGenericEvent().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Contains("BIQLOG WMI class does not exist", Assert.IsType<DtpException>(error.InnerException).Message);
        }
        finally
        {
            agent.StopThread();
        }
    }

    private class Source(params string[] events) : IPrebootBiosIqSource
    {
        public int Deletes;
        public List<string> GetEventsJson() => [.. events];
        public void DeleteAllRecords() => Deletes++;
    }

    [Fact]
    public void EventsWithoutALogTimeFollowTheBootEventAndEveryRecordIsCleared()
    {
        var source = new Source(
            """{"EventName":"BIOSIQ_BOOT_EVENT","ScenarioName":"AtBoot","LogTime":"2024-03-15 10:00:00","Data":[{"TimeStamp":"2024-03-15 10:00:00"}]}""",
            """{"EventName":"E2","ScenarioName":"S2","Data":[{"Key":"V","Nested":{"A":1}}]}""",
            """{"EventName":"E3","ScenarioName":"S3","LogTime":"2018-01-01 00:00:00"}""",
            "{bad");
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == nameof(ICommonPlatformServices.EnumeratePrebootBiosIqSources) ? new List<IPrebootBiosIqSource> { source } : null);
        var boot = new DateTime(2024, 3, 15, 10, 0, 0, DateTimeKind.Local).ToUniversalTime();

        var events = new BiosIqRetriever(Log.Silent, cps).GetPrebootBiosIq(new DateTime(2024, 1, 1))!.Select(e => (BiosIqGenericEvent)e.Data).ToList();

        Assert.Equal([("AtBoot", boot, false), ("S2", boot.AddSeconds(1), true), ("S3", boot.AddSeconds(2), true)],
            events.Select(e => (e.ScenarioName, e.LogTime.ToDateTime(), e.IsLogTimeGenerated!.Value)));
        Assert.Equal(new Dictionary<string, string> { ["Key"] = "V", ["Nested"] = """{"A":1}""" }, events[1].Data.Single().DataMap);
        Assert.Equal(boot, events[0].DataMapTimestamp.ToDateTime());
        Assert.Equal(1, source.Deletes);
    }

    [Fact]
    public void AnEventWithANullLogTimeIsGivenOne()
    {
        var source = new Source("""{"EventName":"E1","ScenarioName":"S1","LogTime":null}""");
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == nameof(ICommonPlatformServices.EnumeratePrebootBiosIqSources) ? new List<IPrebootBiosIqSource> { source } : null);

        var events = new BiosIqRetriever(Log.Silent, cps).GetPrebootBiosIq(new DateTime(2024, 1, 1))!;

        Assert.True(((BiosIqGenericEvent)Assert.Single(events).Data).IsLogTimeGenerated);
        Assert.Equal(1, source.Deletes);
    }

    [Fact]
    public void TheBatteryStatusRecordReadsItsTwoDetectionCountsFromBytesOneToTwoAndThreeToFour()
    {
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == nameof(ICommonPlatformServices.GetMmioBiosIqEvents) ? new byte[] { 0x03, 0x02, 0x00, 0x05, 0x00 } : null);

        var status = (BiosIqMmioEcNonTorritixBattStatus)Assert.Single(new BiosIqRetriever(Log.Silent, cps).GetEcMmioBiosIq(typeof(BiosIqMmioEcNonTorritixBattStatus))!).Data;

        Assert.Equal<(bool?, bool?, int?, int?)>((true, true, 2, 5), (status.PrimaryBatterySupported, status.SecondaryBatterySupported, status.PrimaryBatteryDetectionCount, status.SecondaryBatteryDetectionCount));
    }
}
