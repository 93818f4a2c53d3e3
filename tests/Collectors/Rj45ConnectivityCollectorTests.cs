using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.TechHub.Plugins.SystemNotification.Events.Rj45ConnectivityEvent;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 198: the Rj45 connectivity collector, loaded by the collection manager's wildcard beside the system notification
/// plugin that it requires. It keeps the adapters in use by connection kind and queues a change each time a kind
/// comes into use or goes out of it.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class Rj45ConnectivityCollectorTests
{
    // The system notification plugin's Rj45 provider builds these events; the constructor is internal.
    private static Rj45ConnectivityEvent Event(string mac, Connectivity current) =>
        (Rj45ConnectivityEvent)Activator.CreateInstance(typeof(Rj45ConnectivityEvent), BindingFlags.NonPublic | BindingFlags.Instance, null,
            [mac, Connectivity.Unknown, current], null)!;

    [Fact]
    public void LoadedByTheCollectorWildcardItQueuesAChangeOnlyWhenAKindComesIntoUseOrGoesOutOfIt()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<Rj45ConnectivityCollector>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.Rj45ConnectivityCollector started", log);
            var collector = (ICollector)plugin;
            var connectivityId = new Rj45Connectivity().Metadata.DatatypeId;
            var changeId = new Rj45ConnectivityChangeEvent().Metadata.DatatypeId;
            List<Rj45ConnectivityChangeEvent> Changes() =>
                collector.CollectData(changeId, ItemId.All, CancellationToken.None).Select(i => Rj45ConnectivityChangeEvent.Parser.ParseFrom(i.SerializedBlob)).ToList();
            // The notification plugin reports this machine's own Ethernet adapters at start (none of them by USB here).
            collector.CollectData(changeId, ItemId.All, CancellationToken.None);

            plugin.OnConnectivityEvent(Event("AA", Connectivity.ConnectedByUsb));
            plugin.OnConnectivityEvent(Event("BB", Connectivity.ConnectedByUsb));
            plugin.OnConnectivityEvent(Event("AA", Connectivity.Disconnected));
            var connectivity = Rj45Connectivity.Parser.ParseFrom(Assert.Single(collector.CollectData(connectivityId, ItemId.All, CancellationToken.None)).SerializedBlob);
            Assert.True(connectivity.UsbConnectionInUse);
            var connected = Assert.Single(Changes());
            Assert.Equal((Rj45ConnectivityType.ConnectedByUsb, Rj45ConnectivityType.ConnectivityDisconnected),
                (connected.CurrentConnectivityType, connected.PreviousConnectivityType));

            // The last USB adapter gone: the kind goes out of use, once; the queue was drained by the collection.
            plugin.OnConnectivityEvent(Event("BB", Connectivity.Disconnected));
            var disconnected = Assert.Single(Changes());
            Assert.Equal((Rj45ConnectivityType.ConnectivityDisconnected, Rj45ConnectivityType.ConnectedByUsb),
                (disconnected.CurrentConnectivityType, disconnected.PreviousConnectivityType));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(changeId, new ItemId("Other"), CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
