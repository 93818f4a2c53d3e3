using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 056: the lid-state collector, loaded by the collection manager's wildcard beside the system notification plugin
/// that it requires. It turns each lid notification into a queued change event and keeps the last state, on laptops.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class LidStateCollectorTests
{
    private static readonly DatatypeId ChangeId = new LidStateChangeEvent().Metadata.DatatypeId;
    private static readonly DatatypeId StateId = new LidState().Metadata.DatatypeId;

    // The system notification plugin's lid provider builds these events from the power-setting message; both
    // constructors are internal.
    private static LidStateChangedEvent Event(LidStateChangedEvent.LidState state)
    {
        var message = Activator.CreateInstance(typeof(Win32MessageArgument), BindingFlags.NonPublic | BindingFlags.Instance, null,
            [0x218u, UIntPtr.Zero, UIntPtr.Zero, DateTime.UtcNow], null);
        return (LidStateChangedEvent)Activator.CreateInstance(typeof(LidStateChangedEvent), BindingFlags.NonPublic | BindingFlags.Instance, null,
            [state, message, new byte[4]], null)!;
    }

    [Fact]
    public void LoadedByTheCollectorWildcardItQueuesEachLidChangeOnceAndKeepsTheLastState()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<LidStateCollector>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.LidStateCollector started", log);
            var collector = (ICollector)plugin;
            var changes = 0;
            collector.DatatypeValueChanged += (_, e) => { Assert.Equal(ChangeId, e.DatatypeId); changes++; };

            plugin.OnLidStateChangeEventHandler(Event(LidStateChangedEvent.LidState.Closed));
            plugin.OnLidStateChangeEventHandler(Event(LidStateChangedEvent.LidState.Opened));
            var queued = collector.CollectData(ChangeId, ItemId.All, CancellationToken.None)
                .Select(i => LidStateChangeEvent.Parser.ParseFrom(i.SerializedBlob).StateChange);
            Assert.Equal([LidStateChangeEvent.Types.ChangeType.ChangeToClose, LidStateChangeEvent.Types.ChangeType.ChangeToOpen], queued);
            Assert.Empty(collector.CollectData(ChangeId, ItemId.All, CancellationToken.None));
            Assert.Equal(2, changes);

            var state = Assert.Single(collector.CollectData(StateId, new ItemId("LidState"), CancellationToken.None));
            Assert.Equal(LidState.Types.StateType.Opened, LidState.Parser.ParseFrom(state.SerializedBlob).State);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void NoStateBeforeANotificationAnOtherItemIsRefusedAndADesktopHasNoLid()
    {
        using var process = new ProcessAgent();
        var plugin = new LidStateCollector(null!);
        var collector = (ICollector)plugin;

        Assert.Empty(collector.CollectData(StateId, ItemId.All, CancellationToken.None));
        Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(ChangeId, new ItemId("Lid_1"), CancellationToken.None));

        typeof(LidStateCollector).GetProperty("FormFactor", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, FormFactor.Desktop);
        Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(StateId, ItemId.All, CancellationToken.None));
    }
}
