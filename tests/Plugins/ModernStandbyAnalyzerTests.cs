using Google.Protobuf.WellKnownTypes;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 105: the modern standby analyzer, loaded beside the TechHub service's analysis manager. Each standby session of
/// 15 minutes or more with both residencies at 90 percent or more is healthy while it drains no more per hour than
/// the battery's design capacity over a week (168 hours), else a power design issue listing its sleep study offenders,
/// the most active first.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ModernStandbyAnalyzerTests
{
    private static readonly DateTimeOffset Now = DateTimeOffset.UtcNow;

    private static SampleData Session(long id, int minutes, uint swDrips, uint hwDrips, uint energyChangeRate) =>
        new(new CollectionDatatypeItem<ModernStandbyData>(new ModernStandbyData
        {
            ScenarioInstanceId = id, SessionDuration = Duration.FromTimeSpan(TimeSpan.FromMinutes(minutes)),
            SwDripsInPercentage = swDrips, HwDripsInPercentage = hwDrips, EnergyChangeRate = energyChangeRate,
        }, new ItemId("ModernStandby"), Now), RetrievalOptions.HistoricalNonPeriodic);

    private static SampleData Offender(long sessionId, long activeTime) =>
        new(new CollectionDatatypeItem<SleepStudyData>(new SleepStudyData
        {
            TopOffender = new TopOffender { AppName = $"app{activeTime}", CurrentSegmentSessionId = sessionId, ActiveTimeInHundredNs = activeTime },
        }, new ItemId("SleepStudy"), Now), RetrievalOptions.HistoricalNonPeriodic);

    private static SampleData Battery(int designCapacity) =>
        new(new CollectionDatatypeItem<BatteryStaticData>(new BatteryStaticData { DesignCapacityInmWh = designCapacity }, new ItemId("Battery_0"), Now), RetrievalOptions.LastNSamples);

    private static List<(ItemId, ModernStandbyAnalysis)> Run(IAnalyzer analyzer, SampleData[] sessions, SampleData[] batteries, params SampleData[] offenders) =>
        analyzer.RunAnalysis(new ModernStandbyAnalysis().Metadata.DatatypeId, ItemId.All, Now.AddDays(-1), Now,
                new()
                {
                    [typeof(ModernStandbyData)] = sessions, [typeof(BatteryStaticData)] = batteries,
                    [typeof(SleepStudyData)] = offenders, [typeof(EtwEnergyEstimationData)] = [],
                }, CancellationToken.None)!
            .Select(r => (r.ItemId, ModernStandbyAnalysis.Parser.ParseFrom(r.SerializedBlob))).ToList();

    private static (IAnalyzer, Agent) Load()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ModernStandbyAnalyzer.dll"], current: true);
        Assert.Contains("Plugin Torritix.TechHub.Plugins.ModernStandbyAnalyzer started", log);
        return (agent.PluginManager.FindPluginByType<ModernStandbyAnalyzer>(), agent);
    }

    [Fact]
    public void LoadedByItsAgentItFindsTheSessionsThatDrainMoreThanAWeekOfBatteryAnHourWithTheirOffenders()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (analyzer, agent) = Load();
        try
        {
            // 50400 mWh over 168 hours: 300 mWh an hour.
            var results = Run(analyzer,
                [Session(1, 10, 100, 100, 1000), Session(2, 60, 80, 100, 1000), Session(3, 60, 100, 89, 1000), Session(7, 60, 95, 95, 301), Session(9, 60, 90, 90, 300)],
                [Battery(50400)],
                Offender(7, 500), Offender(8, 100), Offender(7, 200), Offender(9, 50));

            Assert.Equal([new ItemId("MsbAnlz-7"), new ItemId("MsbAnlz-9")], results.Select(r => r.Item1));
            Assert.Equal(MsbAlertType.PowerDesign, results[0].Item2.AlertType);
            Assert.Equal(301u, results[0].Item2.MsbData.EnergyChangeRate);
            Assert.Equal([500L, 200L], results[0].Item2.TopOffenderList.Select(o => o.ActiveTimeInHundredNs!.Value));
            Assert.Equal(MsbAlertType.Health, results[1].Item2.AlertType);
            Assert.Empty(results[1].Item2.TopOffenderList);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }

    [Fact]
    public void NoSessionsIsRefusedAndWithoutABatteryCapacityOfAnHourNoSessionIsJudged()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (analyzer, agent) = Load();
        try
        {
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(analyzer, [], [Battery(50400)]));
            Assert.Empty(Run(analyzer, [Session(7, 60, 95, 95, 301)], []));
            Assert.Empty(Run(analyzer, [Session(7, 60, 95, 95, 301)], [Battery(167)]));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
