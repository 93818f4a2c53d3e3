using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 115: the memory alerter, loaded beside the TechHub service's alert manager. It alerts on each changed DIMM serial
/// number, on a changed memory size, and on high paging over long hours on.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MemoryAlerterTests
{
    private static readonly DateTimeOffset Start = DateTimeOffset.UtcNow.AddHours(-10);

    private static SampleData Collected<T>(T data, int hour, string item)
        where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
        new(new CollectionDatatypeItem<T>(data, new ItemId(item), Start.AddHours(hour)), RetrievalOptions.LastNSamples);

    private static SampleData Analysed<T>(T data, int hour, string item)
        where T : class, IMessage<T>, IMetadataProvider<AnalysisDatatypeMetadata>, new() =>
        new(new AnalysisDatatypeItem<T>(data, new ItemId(item), Start.AddHours(hour)), RetrievalOptions.LastSampleLastNDays);

    [Fact]
    public void LoadedByItsAgentItAlertsOnEachDimmSerialChangeOnASizeChangeAndOnHighPaging()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.MemoryAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<MemoryAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.MemoryAlerter started", log);
            var client = ClientAppId.New();
            List<(IMessage, ItemId)> Run(IMessage alert, IAlertParameters parameters, Dictionary<Type, IEnumerable<SampleData>> dependencies) =>
                alerter.RunAlert(((IMetadataProvider<AlertDatatypeMetadata>)alert).Metadata.DatatypeId, ItemId.All, new() { [client] = parameters }, dependencies, CancellationToken.None)[client]
                    .Select(a => (alert.Descriptor.Parser.ParseFrom(a.Item2.SerializedBlob), a.Item2.ItemId)).ToList();

            // Each DIMM's samples are compared in time order: A, B, A alerts twice; a DIMM seen once alerts never.
            var dimms = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(DimmInfo)] =
                [
                    Collected(new DimmInfo { SerialNumber = "B" }, 1, "MemoryDimm_0"), Collected(new DimmInfo { SerialNumber = "A" }, 0, "MemoryDimm_0"),
                    Collected(new DimmInfo { SerialNumber = "A" }, 2, "MemoryDimm_0"), Collected(new DimmInfo { SerialNumber = "C" }, 0, "MemoryDimm_1"),
                ],
            };
            Assert.Equal([(new MemoryDimmChangeAlert { PreviousSerialNumber = "A", CurrentSerialNumber = "B" }, new ItemId("MemoryDimm_0")),
                          (new MemoryDimmChangeAlert { PreviousSerialNumber = "B", CurrentSerialNumber = "A" }, new ItemId("MemoryDimm_0"))],
                Run(new MemoryDimmChangeAlert(), new MemoryDimmChangeAlertParameters(), dimms));

            var sizes = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(MemoryStaticInfo)] = [Collected(new MemoryStaticInfo { TotalCapacityInBytes = 16 }, 2, "Memory_0"), Collected(new MemoryStaticInfo { TotalCapacityInBytes = 8 }, 0, "Memory_0"),
                                              Collected(new MemoryStaticInfo { TotalCapacityInBytes = 8 }, 1, "Memory_0")],
            };
            Assert.Equal([(new MemorySizeChangeAlert { PreviousTotalCapacityInBytes = 8, CurrentTotalCapacityInBytes = 16 }, new ItemId("Memory_0"))],
                Run(new MemorySizeChangeAlert(), new MemorySizeChangeAlertParameters(), sizes));
            sizes[typeof(MemoryStaticInfo)] = [];
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(new MemorySizeChangeAlert(), new MemorySizeChangeAlertParameters(), sizes));

            // The latest analyses count: hours on must pass their threshold, the paging share only reach its own.
            var paging = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(BatterySessionAnalysis)] = [Analysed(new BatterySessionAnalysis { HoursOn = 5 }, 0, "Battery"), Analysed(new BatterySessionAnalysis { HoursOn = 10 }, 1, "Battery")],
                [typeof(MemoryAnalysis)] = [Analysed(new MemoryAnalysis { PagesPerSecondInPct = 30 }, 1, "Memory_0")],
            };
            Assert.Equal([(new PagingHighActivityAlert { HoursOn = 10, PagesPerSecondInPct = 30 }, new ItemId("Memory_0"))],
                Run(new PagingHighActivityAlert(), new PagingHighActivityAlertParameters(9.5f, 30), paging));
            Assert.Empty(Run(new PagingHighActivityAlert(), new PagingHighActivityAlertParameters(10, 30), paging));
            Assert.Empty(Run(new PagingHighActivityAlert(), new PagingHighActivityAlertParameters(9.5f, 30.5f), paging));
            paging[typeof(MemoryAnalysis)] = [];
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(new PagingHighActivityAlert(), new PagingHighActivityAlertParameters(1, 1), paging));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
