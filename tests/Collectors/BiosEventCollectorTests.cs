using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 038: the BIOS event collector, loaded by the collection manager's wildcard beside the system notification plugin
/// that it requires. It queues each BIOS event with its type and raw data, and hands the queue out once.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BiosEventCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItQueuesEachBiosEventOnceWithItsTypeAndData()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<BiosEventCollector>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BiosEventCollector started", log);
            var collector = (ICollector)plugin;
            var id = new BiosEventData().Metadata.DatatypeId;
            var changes = 0;
            collector.DatatypeValueChanged += (_, e) => { Assert.Equal(id, e.DatatypeId); changes++; };

            plugin.OnBiosEventHandler(new BiosEvent(BiosEvent.EventType.RegolithSynchronizationFailed, [1, 2]));
            plugin.OnBiosEventHandler(new BiosEvent(BiosEvent.EventType.QuickSetEvent, [3]));

            var queued = collector.CollectData(id, ItemId.All, CancellationToken.None).Select(i => BiosEventData.Parser.ParseFrom(i.SerializedBlob)).ToList();
            Assert.Equal([BiosEventData.Types.EventType.RegolithSynchronizationFailed, BiosEventData.Types.EventType.QuickSetEvent], queued.Select(e => e.Type));
            Assert.Equal([1, 2], queued[0].RawData.ToByteArray());
            Assert.Empty(collector.CollectData(id, ItemId.All, CancellationToken.None));
            Assert.Equal(2, changes);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
