using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 046: the dock collector, loaded by the collection manager's wildcard beside the system notification plugin. It
/// reads the dock through the vendor's DockAPI library and dock diagnostic wrapper (stand-ins here that throw
/// DllNotFoundException, as on a machine without them) and merges the two readings; with neither, there is no dock.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class DockCollectorTests
{
    private static readonly DatatypeId InfoId = new DockInfo().Metadata.DatatypeId;
    private static readonly DatatypeId StateId = new DockStateEvent().Metadata.DatatypeId;

    [Fact]
    public void LoadedByTheCollectorWildcardItOffersTheDockAndFindsNoneWithoutTheDockLibraries()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<DockCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.DockCollector started", log);
            Assert.Equal([InfoId, StateId], collector.GetDatatypeMetadata().Select(m => m.DatatypeId).OrderBy(i => i == StateId));

            Assert.Empty(collector.CollectData(InfoId, ItemId.All, CancellationToken.None));
            Assert.Empty(collector.CollectData(StateId, ItemId.All, CancellationToken.None));
            log = AgentRunner.ReadLog(agent);
            Assert.Contains("GetDockData failed with error System.DllNotFoundException", log);
            Assert.Contains("Collecting DockInfo objects by iDiag DockDiagnosticWrapper got unexpected exception", log);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void TwoDockInterfacesReportedTogetherEachReleaseTheirOwnStateEvent()
    {
        using var process = new ProcessAgent();
        var log = DispatchProxy.Create<IDtpLog, HoldingLog>();
        var holding = (HoldingLog)(object)log;
        var retriever = new DockRetriever(null!, log);
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        var hid = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");
        string[] paths = [$@"\\?\HID#VID_413C&PID_B06E&MI_00#1#{{{hid}}}", $@"\\?\HID#VID_413C&PID_B06E&MI_01#2#{{{hid}}}"];
        typeof(DockRetriever).GetField("_dockInfoRetriever", flags)!.SetValue(retriever, CableCollectorTests.Fake<IDockInfoRetriever>.Create(_ =>
            paths.Select(p => new IDockRetriever.DockInfoRaisedEventArgs(new ItemId("Dock_WD22TB4"), new DockInfo { DevicePath = p }, DateTimeOffset.UtcNow)).ToList()));
        ((ManualResetEventSlim)typeof(DockRetriever).GetField("_collectDockInfoOnStartupCompleted", flags)!.GetValue(retriever)!).Set();
        using var collected = new CountdownEvent(paths.Length);
        retriever.DockInfoRaised += (_, _) => collected.Signal();

        // Both insertions finish their collection before either state-event task comes to wait for it.
        foreach (var path in paths)
        {
            typeof(DockRetriever).GetMethod("OnDockInsertion", flags)!.Invoke(retriever,
                [Activator.CreateInstance(typeof(DeviceChangeEvent), flags, null, [DeviceChangeEvent.EventType.Insertion, hid, path, DateTime.UtcNow], null)]);
        }

        Assert.True(collected.Wait(TimeSpan.FromSeconds(10)));
        holding.Go.Set();

        // Each state-event task goes on at once (to the registry, which isn't here); none waits out its 30 seconds.
        Assert.True(holding.StateEventTasksEnded.Wait(TimeSpan.FromSeconds(10)));
    }

    /// <summary>
    /// A log that holds each insertion's state-event task as it starts, until the test lets it go, and counts those tasks' ends.
    /// </summary>
    public class HoldingLog : DispatchProxy
    {
        private const string StateEventTask = "DockRetriever.OnDockInsertion.Task.Run(): DockStateEvent.";

        public ManualResetEventSlim Go { get; } = new();

        public CountdownEvent StateEventTasksEnded { get; } = new(2);

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (args.FirstOrDefault() is string msg && msg == $"Entering {StateEventTask}")
            {
                Go.Wait();
            }
            else if (args.FirstOrDefault() is string end && end == $"Exiting {StateEventTask}")
            {
                StateEventTasksEnded.Signal();
            }

            return this;
        }
    }

    [Fact]
    public void TheDockApiComponentListSkipsABadComponentAndTheTelemetryKeepsAnUnsetTimeUnset()
    {
        using var process = new ProcessAgent();
        var retriever = new DockInfoRetriever(null!, DtpLog.Create("DockColl"));
        T Call<T>(string method, string text) =>
            (T)typeof(DockInfoRetriever).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(retriever, [text])!;

        var components = Call<List<DockComponentInfo>>("ParseDockComponentInfoStringObtainedByDfuDockApi",
            "Component1 Description:EC,Main,None,First,Board :Query 1 2 3 4 5\nVersion:01.00.07\n" +
            "Component2 Description:PD,Port,None,First,Board :Query x 2 3 4 5\nVersion:02.00\n" +
            "Component3 Description:MST,Hub,None,Second,Board :Query 6 7 8 9 10\nVersion:03.01\n");
        Assert.Equal([(1u, "EC", 1u, "Main", 5u, "Board", "01.00.07"), (3u, "MST", 6u, "Hub", 10u, "Board", "03.01")],
            components.Select(c => (c.ComponentIndex, c.DeviceTypeName, c.DeviceType, c.DeviceSubTypeName, c.Location, c.LocationName, c.Version)));

        var telemetry = Call<DockTelemetryData>("ParseDockTelemetryJsonStringObtainedByDfuDockApi",
            """{"TE_POH_TOTAL": {"start_ts": 0, "end_ts": 1700000000, "val": 7200}, "TE_FW_UPDATE": {"inst": 2, "val": 1}}""");
        Assert.Null(telemetry.PowerOnTimeTotal.StartTime);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1700000000), telemetry.PowerOnTimeTotal.EndTime.ToDateTimeOffset());
        Assert.Equal((2f, 7200f), (telemetry.PowerOnTimeTotal.EffectiveHours, telemetry.PowerOnTimeTotal.EffectiveSeconds));
        Assert.Equal((2ul, 1ul), (telemetry.FirmwareUpdateStatus.Instance, telemetry.FirmwareUpdateStatus.Value));
        Assert.Null(telemetry.PowerOnTimeActive);
        // A negative value doesn't fit the unsigned readings: no telemetry at all.
        Assert.Null(Call<DockTelemetryData?>("ParseDockTelemetryJsonStringObtainedByDfuDockApi", """{"TE_POH_TOTAL": {"val": -1}}"""));
    }
}
