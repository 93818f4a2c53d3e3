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
/// 044: the CPU analyzer, loaded beside the TechHub service's analysis manager. It sums up each processor's usage and
/// the throttling of the clock against the static maximum clock, and smooths the package power of each CPU with an
/// exponentially weighted moving average.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CpuAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpUsageAndThrottlingAndSmoothsThePackagePowerInTimeOrder()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.CpuAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<CpuAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CpuAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Sample<T>(T data, int minute) where T : class, Google.Protobuf.IMessage<T>, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId("Cpu_0"), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            CpuDynamicData Dynamic(uint clock, params (string Name, ulong Usage)[] processors)
            {
                var data = new CpuDynamicData { CurrentClockSpeedMHz = clock };
                data.Processors.AddRange(processors.Select(p => new ProcessorPerformance { Name = p.Name, PercentProcessorTime = p.Usage }));
                return data;
            }

            var dependencies = new Dictionary<Type, IEnumerable<SampleData>>
            {
                // At full clock no throttling; 2400 of 3000 MHz is 20% throttled. The sample out of the range is left out.
                [typeof(CpuDynamicData)] = [Sample(Dynamic(3000, ("0", 0), ("1", 50)), 10), Sample(Dynamic(2400, ("0", 100)), 20), Sample(Dynamic(600, ("0", 100)), 50)],
                [typeof(CpuStaticInfo)] = [Sample(new CpuStaticInfo { MaxClockSpeedMHz = 3000 }, 0)],
            };
            var cpu = CpuAnalysis.Parser.ParseFrom(analyzer.RunAnalysis(new CpuAnalysis().Metadata.DatatypeId, new ItemId("Cpu_0"), from, from.AddMinutes(40), dependencies, CancellationToken.None)
                .Single().SerializedBlob);
            Assert.Equal((20f, 0f, 10f, 10f, 20f), (cpu.ThrottleStatistics.Maximum, cpu.ThrottleStatistics.Minimum, cpu.ThrottleStatistics.Average, cpu.ThrottleStatistics.StandardDeviation, cpu.ThrottleStatistics.Latest));
            Assert.Equal((50f, 50f, 0f), (cpu.Throttle0InPct, cpu.Throttle1To25InPct, cpu.Throttle26To50InPct));
            var first = cpu.LogicalProcessors.Single(p => p.Name == "0");
            // Processor 0 was idle in one sample of two, and is last seen at 100%.
            Assert.Equal((50f, 50u, 100f), (first.UsageStatistics.Average, first.AverageCpuUsed, first.UsageStatistics.Latest));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => analyzer.RunAnalysis(new CpuAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40),
                new() { [typeof(CpuDynamicData)] = dependencies[typeof(CpuDynamicData)], [typeof(CpuStaticInfo)] = [] }, CancellationToken.None));

            // Period 5: the first point is the first power, each next one takes a third of the new power.
            var power = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(CpuDynamicPowerData)] = [Sample(new CpuDynamicPowerData { PackagePower = 20 }, 2), Sample(new CpuDynamicPowerData { PackagePower = 10 }, 1), Sample(new CpuDynamicPowerData { PackagePower = 30 }, 3)],
            };
            var analysis = PackagePowerAnalysis.Parser.ParseFrom(analyzer.RunAnalysis(new PackagePowerAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40), power, CancellationToken.None)
                .Single().SerializedBlob);
            Assert.Equal(5f, analysis.N);
            Assert.Equal([10f, 13.333f, 18.889f], analysis.Ewma.Select(e => MathF.Round(e.Value, 3)));
            Assert.Equal([1, 2, 3], analysis.Ewma.Select(e => (int)Math.Round((e.CollectionTime.ToDateTimeOffset() - from).TotalMinutes)));
            // Asked for the one CPU, the samples are smoothed in the same time order.
            Assert.Equal(analysis.Ewma, PackagePowerAnalysis.Parser.ParseFrom(analyzer.RunAnalysis(new PackagePowerAnalysis().Metadata.DatatypeId, new ItemId("Cpu_0"), from, from.AddMinutes(40), power, CancellationToken.None)
                .Single().SerializedBlob).Ewma);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
