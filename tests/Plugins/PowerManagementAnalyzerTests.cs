using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using Status = Torritix.TechHub.Datatypes.ServiceStatus.Types.StatusType;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 097: the power management analyzer, loaded beside the TechHub service's analysis manager. It lays the service's
/// start, stop and running records, boots and shutdowns beside the power source (or lid) samples and events of the
/// range, and estimates the time spent in each state; and it measures suspend times from suspend and resume events.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PowerManagementAnalyzerTests
{
    private static readonly DateTimeOffset From = DateTimeOffset.UtcNow.Date.AddDays(-1);

    private static SampleData Sample<T>(T data, int minute, TimeSpan? interval = null)
        where T : class, IMessage<T>, IMetadataProvider<Torritix.TechHub.Metadata.ICollectionDatatypeMetadata>, new() =>
        new(new CollectionDatatypeItem<T>(data, new ItemId(typeof(T).Name), From.AddMinutes(minute)) { Interval = interval }, RetrievalOptions.HistoricalNonPeriodic);

    private static SampleData Service(Status status, int minute, TimeSpan? interval = null) =>
        Sample(new ServiceStatus { Status = status, Timestamp = Timestamp.FromDateTimeOffset(From.AddMinutes(minute)) }, minute, interval);

    private static T Run<T>(IAnalyzer analyzer, Dictionary<System.Type, IEnumerable<SampleData>> dependencies)
        where T : class, IMessage<T>, IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata>, new()
    {
        var result = analyzer.RunAnalysis(new T().Metadata.DatatypeId, ItemId.All, From, From.AddHours(4), dependencies, CancellationToken.None).Single();
        return new MessageParser<T>(() => new T()).ParseFrom(result.SerializedBlob);
    }

    [Fact]
    public void LoadedByItsAgentItEstimatesBatterySessionsLidHoursAndSuspendTimes()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.PowerManagementAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<PowerManagementAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.PowerManagementAnalyzer started", log);

            // Started at 0, on AC from 10, on battery from 70, stopped at 110; a running record at 180 tells of a
            // second battery session, one collection interval before and after it.
            SampleData[] service = [Service(Status.Started, 0), Service(Status.Stopped, 110), Service(Status.Exiting, 180, TimeSpan.FromHours(1))];
            var battery = Run<BatterySessionAnalysis>(analyzer, new()
            {
                [typeof(OsBootInfo)] = [],
                [typeof(OsRestartShutdownInfo)] = [],
                [typeof(ServiceStatus)] = service,
                [typeof(PowerSource)] = [Sample(new PowerSource { State = PowerStatus.AdapterConnected }, 10)],
                [typeof(PowerSourceChangeEvent)] = [Sample(new PowerSourceChangeEvent { StateChange = PowerStatus.OnBattery, Timestamp = Timestamp.FromDateTimeOffset(From.AddMinutes(70)) }, 70)],
            });
            Assert.Equal(70, battery.HoursOnAc!.Value * 60, 2);
            Assert.Equal(160, battery.HoursOnBattery!.Value * 60, 2);
            Assert.Equal((0, 2, 1, 1), (battery.NumberOfAcInsertion, battery.NumberOfBatterySession, battery.BatterySession31MinsTo1Hr, battery.BatterySession2HrsTo3Hrs));

            // Without power samples only the time on is given.
            var on = Run<BatterySessionAnalysis>(analyzer, new()
            {
                [typeof(OsBootInfo)] = [], [typeof(OsRestartShutdownInfo)] = [], [typeof(ServiceStatus)] = service, [typeof(PowerSource)] = [], [typeof(PowerSourceChangeEvent)] = [],
            });
            Assert.Equal((230f, (float?)null), (MathF.Round(on.HoursOn!.Value * 60), on.HoursOnAc));

            // Open at 0, closed at 60 (an event), open at 90 (a sample: the switch is placed half way, at 75), shut down at 120.
            var lid = Run<LidStateAnalysis>(analyzer, new()
            {
                [typeof(OsBootInfo)] = [Sample(new OsBootInfo { LastStartTime = Timestamp.FromDateTimeOffset(From) }, 0)],
                [typeof(OsRestartShutdownInfo)] = [Sample(new OsRestartShutdownInfo { LastShutdownTime = Timestamp.FromDateTimeOffset(From.AddMinutes(120)) }, 120)],
                [typeof(ServiceStatus)] = [],
                [typeof(LidState)] = [Sample(new LidState { State = LidState.Types.StateType.Opened }, 0), Sample(new LidState { State = LidState.Types.StateType.Opened }, 90)],
                [typeof(LidStateChangeEvent)] = [Sample(new LidStateChangeEvent { StateChange = LidStateChangeEvent.Types.ChangeType.ChangeToClose, Timestamp = Timestamp.FromDateTimeOffset(From.AddMinutes(60)) }, 60)],
            });
            Assert.Equal((2, 105f, 15f), (lid.LidTransitions, MathF.Round(lid.LidHoursOpen!.Value * 60), MathF.Round(lid.LidHoursClosed!.Value * 60)));

            // Open from the boot at 0 to the shutdown at 30, then closed at 200 with no boot on record: the machine came up
            // closed, so the open time ends at the shutdown and the closed time runs from an hour before 200 to the end.
            var reboot = Run<LidStateAnalysis>(analyzer, new()
            {
                [typeof(OsBootInfo)] = [Sample(new OsBootInfo { LastStartTime = Timestamp.FromDateTimeOffset(From) }, 0)],
                [typeof(OsRestartShutdownInfo)] = [Sample(new OsRestartShutdownInfo { LastShutdownTime = Timestamp.FromDateTimeOffset(From.AddMinutes(30)) }, 30)],
                [typeof(ServiceStatus)] = [],
                [typeof(LidState)] = [Sample(new LidState { State = LidState.Types.StateType.Opened }, 0), Sample(new LidState { State = LidState.Types.StateType.Closed }, 200)],
                [typeof(LidStateChangeEvent)] = [],
            });
            Assert.Equal((1, 30f, 100f), (reboot.LidTransitions, MathF.Round(reboot.LidHoursOpen!.Value * 60), MathF.Round(reboot.LidHoursClosed!.Value * 60)));

            SampleData Suspend(SuspendResumeEventType type, int minute) =>
                Sample(new SuspendResumeEvent { Type = type, Timestamp = Timestamp.FromDateTimeOffset(From.AddMinutes(minute)) }, minute);
            var suspend = Run<SuspendAndShutdownAnalysis>(analyzer, new()
            {
                [typeof(SuspendResumeEvent)] = [Suspend(SuspendResumeEventType.ModernStandby, 10), Suspend(SuspendResumeEventType.ResumeFromModernStandby, 50),
                    Suspend(SuspendResumeEventType.Hibernate, 100), Suspend(SuspendResumeEventType.ResumeFromHibernate, 200)],
                [typeof(OsBootInfo)] = [],
                [typeof(OsRestartShutdownInfo)] = [],
            });
            Assert.Equal(TimeSpan.FromMinutes(140), suspend.TotalSuspendTime.ToTimeSpan());
            Assert.Equal((1u, 1u, 1u, 0u), (suspend.SuspendEventBin30To60Mins, suspend.SuspendEventBin60To120Mins, suspend.HibernateRequestsCount, suspend.LegacySuspendRequestsCount));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
