using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using ConnectionType = Torritix.TechHub.Plugins.SystemNotification.Events.AudioJackConnectivityEvent.ConnectionType;
using DeviceState = Torritix.TechHub.Plugins.SystemNotification.Events.AudioJackConnectivityEvent.DeviceState;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 112: the audio jack connectivity collector, loaded by the collection manager's wildcard. It listens to the
/// audio jack events of the system notification plugin (whose audio provider needs the Windows audio service) and
/// keeps, per connection type, whether a device is plugged in, queueing a change record each time that flips.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AudioJackConnectivityCollectorTests
{
    private static readonly DatatypeId ChangeId = new AudioJackConnectivityChangeEvent().Metadata.DatatypeId;
    private static readonly DatatypeId StateId = new AudioJackConnectivity().Metadata.DatatypeId;

    // The system notification plugin's audio provider builds these events; its constructor is internal.
    private static AudioJackConnectivityEvent Event(string id, DeviceState state, params ConnectionType[] connections) =>
        (AudioJackConnectivityEvent)Activator.CreateInstance(typeof(AudioJackConnectivityEvent), BindingFlags.NonPublic | BindingFlags.Instance, null,
            [id, "Jack " + id, AudioJackConnectivityEvent.DeviceForm.Headphones, connections.ToList(), state], null)!;

    private static List<AudioJackConnectivityData> Collect(ICollector collector, DatatypeId datatypeId, ItemId itemId) =>
        collector.CollectData(datatypeId, itemId, CancellationToken.None)
            .Select(i => datatypeId == ChangeId
                ? AudioJackConnectivityChangeEvent.Parser.ParseFrom(i.SerializedBlob).Data
                : AudioJackConnectivity.Parser.ParseFrom(i.SerializedBlob).Data)
            .ToList();

    [Fact]
    public void LoadedByTheCollectorWildcardItTurnsPluggedAndUnpluggedJacksIntoChangesOnceAndAState()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<AudioJackConnectivityCollector>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.AudioJackConnectivityCollector started", log);
            var collector = (ICollector)plugin;
            var changes = 0;
            collector.DatatypeValueChanged += (_, e) => { Assert.Equal(ChangeId, e.DatatypeId); changes++; };

            plugin.OnConnectivityEvent(Event("a", DeviceState.Active, ConnectionType.Analog3Point5mm));
            var plugged = Assert.Single(Collect(collector, ChangeId, ItemId.All));
            Assert.Equal(AudioJackConnectivityData.Types.ConnectionType.Analog3Point5Mm, plugged.Type);
            Assert.True(plugged.IsConnected);
            Assert.Empty(Collect(collector, ChangeId, ItemId.All));

            var state = Collect(collector, StateId, ItemId.All);
            Assert.Equal(12, state.Count);
            Assert.Equal([AudioJackConnectivityData.Types.ConnectionType.Analog3Point5Mm], state.Where(d => d.IsConnected == true).Select(d => d.Type));

            // An unplug event without connections clears the types that the device's last event named.
            plugin.OnConnectivityEvent(Event("a", DeviceState.Unplugged));
            var unplugged = Assert.Single(Collect(collector, ChangeId, new ItemId("AudioJackConnectivityChange_Analog3Point5Mm")));
            Assert.False(unplugged.IsConnected);
            Assert.Equal(2, changes);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void ATypeFlipsOnlyWithItsFirstAndLastDeviceAndAnUnqueuedItemIsRefused()
    {
        using var process = new ProcessAgent();
        var plugin = new AudioJackConnectivityCollector(null!);
        var collector = (ICollector)plugin;

        plugin.OnConnectivityEvent(Event("a", DeviceState.Active, ConnectionType.Optical));
        plugin.OnConnectivityEvent(Event("b", DeviceState.Active, ConnectionType.Optical));
        plugin.OnConnectivityEvent(Event("a", DeviceState.Disabled, ConnectionType.Optical));
        Assert.True(Assert.Single(Collect(collector, ChangeId, ItemId.All)).IsConnected);

        plugin.OnConnectivityEvent(Event("b", DeviceState.NotPresent, ConnectionType.Optical));
        Assert.Throws<ArgumentOutOfRangeException>(() => Collect(collector, ChangeId, new ItemId("AudioJackConnectivityChange_Rca")));
        Assert.False(Assert.Single(Collect(collector, ChangeId, new ItemId("AudioJackConnectivityChange_Optical"))).IsConnected);
        Assert.Throws<ArgumentOutOfRangeException>(() => Collect(collector, StateId, new ItemId("AudioJackConnectivity_Hp")));
    }
}
