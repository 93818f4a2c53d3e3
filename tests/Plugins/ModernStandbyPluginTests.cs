using System.Reflection;
using Google.Protobuf.WellKnownTypes;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 058: the modern standby collector, loaded by the collection manager's wildcard (<c>*Plugin.dll</c>). It queues
/// the modern standby sessions, sleep study offenders and energy estimations that the system notification plugin's
/// event trace listeners hand it, and a collection drains its datatype's queue. Here the firmware table that tells
/// whether the machine supports modern standby can't be read, so it starts without listeners; the events are handed
/// to its handlers as a listener would.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ModernStandbyPluginTests
{
    // The system notification plugin's providers build these events; their constructors are internal.
    private static T Event<T>(params object[] args) =>
        (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, args, null)!;

    private static void Hand(ModernStandbyPlugin plugin, string handler, object evt) =>
        typeof(ModernStandbyPlugin).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, [evt]);

    [Fact]
    public void LoadedByTheCollectorWildcardItQueuesEachTracedSessionOffenderAndEstimationUntilCollected()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ModernStandbyPlugin.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<ModernStandbyPlugin>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ModernStandbyPlugin started", log);
            Assert.Contains("failed to register ModernStandbyTraceEvent", log);
            var collector = (ICollector)plugin;
            var changes = new List<DatatypeId>();
            collector.DatatypeValueChanged += (_, e) => changes.Add(e.DatatypeId);
            var start = new DateTime(2026, 12, 1, 22, 0, 0, DateTimeKind.Utc);
            var msbId = new ModernStandbyData().Metadata.DatatypeId;

            Hand(plugin, "OnModernStandbyEvent", Event<ModernStandbyTraceEvent>(start, start.AddHours(8), "Lid", "Power button", TimeSpan.FromHours(8), 97u, 93u, 42L, 120u));
            Hand(plugin, "OnSleepStudyEvent", Event<PowerSleepStudyTraceEvent>(new PowerSleepStudyTraceEvent.TopOffender("wifi", start, 1, 5000, 70, 42)));
            Hand(plugin, "OnSleepStudyEvent", Event<PowerSleepStudyTraceEvent>((PowerSleepStudyTraceEvent.TopOffender)null!));
            Hand(plugin, "OnEnergyEstimationEvent", Event<EnergyEstimationTraceEvent>("app.exe", start, 1ul, 2ul, 3ul, 4ul, 5ul, 6ul));

            var session = ModernStandbyData.Parser.ParseFrom(Assert.Single(collector.CollectData(msbId, ItemId.All, CancellationToken.None)).SerializedBlob);
            Assert.Equal((start.ToTimestamp(), "Lid", "Power button", TimeSpan.FromHours(8), 97u, 93u, 42L, 120u),
                (session.StartTime, session.EnterReason, session.ExitReason, session.SessionDuration.ToTimeSpan(), session.SwDripsInPercentage!.Value, session.HwDripsInPercentage!.Value, session.ScenarioInstanceId!.Value, session.EnergyChangeRate!.Value));
            Assert.Empty(collector.CollectData(msbId, ItemId.All, CancellationToken.None));

            var offender = SleepStudyData.Parser.ParseFrom(Assert.Single(collector.CollectData(new SleepStudyData().Metadata.DatatypeId, new ItemId("SleepStudy"), CancellationToken.None)).SerializedBlob).TopOffender;
            Assert.Equal(("wifi", OffenderType.FxDevices, 5000L, 42L), (offender.AppName, offender.Type, offender.ActiveTimeInHundredNs!.Value, offender.CurrentSegmentSessionId!.Value));

            var e3Id = new EtwEnergyEstimationData().Metadata.DatatypeId;
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(e3Id, new ItemId("ModernStandby"), CancellationToken.None));
            var estimation = EtwEnergyEstimationData.Parser.ParseFrom(Assert.Single(collector.CollectData(e3Id, ItemId.All, CancellationToken.None)).SerializedBlob);
            Assert.Equal(("app.exe", 1ul, 6ul), (estimation.AppName, estimation.CpuEnergy!.Value, estimation.MbbEnergy!.Value));
            Assert.Equal([msbId, new SleepStudyData().Metadata.DatatypeId, e3Id], changes);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
