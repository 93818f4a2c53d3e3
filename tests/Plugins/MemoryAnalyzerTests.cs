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
/// 057: the memory analyzer, loaded beside the TechHub service's analysis manager. It sorts the free and available
/// memory of each item's dynamic samples in the analysed range into bands, and sums up the paging and the usage
/// against the last static sample's total capacity.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MemoryAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSortsTheSamplesOfTheRangeIntoBandsAgainstTheLastTotalCapacity()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.MemoryAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<MemoryAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.MemoryAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Dynamic(int minute, MemoryDynamicInfo info) =>
                new(new CollectionDatatypeItem<MemoryDynamicInfo>(info, new ItemId("Memory_0"), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            SampleData Static(int minute, ulong total) =>
                new(new CollectionDatatypeItem<MemoryStaticInfo>(new MemoryStaticInfo { TotalCapacityInBytes = total }, new ItemId("Memory_0"), from.AddMinutes(minute)), RetrievalOptions.LastNSamples);
            var dependencies = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(MemoryDynamicInfo)] =
                [
                    // 2 GiB of 8 GiB available: 75% used; 262143 KB free is 255 MB.
                    Dynamic(10, new MemoryDynamicInfo { AvailableMemoryInBytes = 2UL << 30, FreeMemoryInKiloBytes = 262143, PagesPerSecond = 0 }),
                    Dynamic(20, new MemoryDynamicInfo { AvailableMemoryInBytes = 6UL << 30, FreeMemoryInKiloBytes = 1UL << 20, PagesPerSecond = 10 }),
                    // Out of the range, and a sample without any of the three figures: both left out.
                    Dynamic(-10, new MemoryDynamicInfo { AvailableMemoryInBytes = 1UL << 30 }),
                    Dynamic(30, new MemoryDynamicInfo { CommittedBytesInBytes = 1 }),
                ],
                // The last static sample holds the total in force.
                [typeof(MemoryStaticInfo)] = [Static(0, 16UL << 30), Static(1, 8UL << 30)],
            };

            var result = analyzer.RunAnalysis(new MemoryAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40), dependencies, CancellationToken.None).Single();
            var analysis = MemoryAnalysis.Parser.ParseFrom(result.SerializedBlob);

            Assert.Equal(new ItemId("Memory_0"), result.ItemId);
            Assert.Equal((50f, 50f, 0f), (analysis.Free.Memory0To256MbInPct, analysis.Free.Memory768To1024MbInPct, analysis.Free.Memory1024To1280MbInPct));
            Assert.Equal((50f, 50f, 0f), (analysis.Available.Memory1792To2048MbInPct, analysis.Available.MemoryGT3072MbInPct, analysis.Available.Memory0To256MbInPct));
            Assert.Equal((50f, 50f), (analysis.AvailablePercentageInPct.From20To30, analysis.AvailablePercentageInPct.From70To80));
            // Zero readings stay out of the paging figures, and under ten samples give no share.
            Assert.Equal((10f, 10f, 0f), (analysis.PagesPerSecond.Average, analysis.PagesPerSecond.Minimum, analysis.PagesPerSecondInPct));
            Assert.Equal((50f, 25f, 75f), (analysis.UsageInPct.Average, analysis.UsageInPct.Minimum, analysis.UsageInPct.Maximum));
            Assert.Equal([75f, 25f], analysis.UsageInPct.Mode);

            // Without a static sample there is no total: no usage and no available share is given.
            var noTotal = MemoryAnalysis.Parser.ParseFrom(analyzer.RunAnalysis(new MemoryAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40),
                new() { [typeof(MemoryDynamicInfo)] = dependencies[typeof(MemoryDynamicInfo)], [typeof(MemoryStaticInfo)] = [] }, CancellationToken.None).Single().SerializedBlob);
            Assert.Equal((null, null), (noTotal.UsageInPct, noTotal.AvailablePercentageInPct));

            dependencies[typeof(MemoryDynamicInfo)] = [];
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() =>
                analyzer.RunAnalysis(new MemoryAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40), dependencies, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
