using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 063: the process information collector plugin, loaded by the collection manager's wildcard after the system
/// notification plugin that it requires. It samples the processes through the performance counters (PDH), which this
/// machine lacks, and takes no item ids.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ProcessInfoPluginTests
{
    [Fact]
    public void LoadedAfterTheNotificationPluginItTakesNoItemIdsAndSamplesThroughThePerformanceCounters()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ProcessInfoPlugin.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<ProcessInfoPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ProcessInfoPlugin started", log);
            var single = new ProcessInformation().Metadata.DatatypeId;
            var set = new ProcessInformationSet().Metadata.DatatypeId;

            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(single, new ItemId("Process_4"), CancellationToken.None));
            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(set, new ItemId("Process_All"), CancellationToken.None));
            // The PID counters of the performance counters (PDH) cannot be sampled here.
            Assert.StartsWith("failed to collect data for PID counters", Assert.Throws<Exception>(() => collector.CollectData(single, ItemId.All, CancellationToken.None)).Message);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
