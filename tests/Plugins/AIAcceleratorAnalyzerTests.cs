using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 187: the AI accelerator analyzer, loaded beside the TechHub service's analysis manager. From the cumulative engine
/// times of each process it works out each device's utilisation at each sampling time, summed over the processes and
/// capped at 100, and sums it up per device in ten-point bands.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AIAcceleratorAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsTheProcessesOfEachDeviceIntoUtilisationBands()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.AIAcceleratorAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<AIAcceleratorAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.AIAcceleratorAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            static ProcessInformation Process(uint id, string device, float elapsed) => new()
            {
                ProcessId = id, ElapsedTimeInSeconds = elapsed, SamplingIntervalInSeconds = 1,
                GpuEngineInformationSet = { new GpuEngineInformation { DeviceInstanceId = device, EngineId = 0, PhysicalId = 0, ElapsedTimeInSeconds = elapsed } },
            };
            SampleData Sample(int second, int interval, params ProcessInformation[] processes) =>
                new(new CollectionDatatypeItem<ProcessInformationSet>(new ProcessInformationSet { ProcessInfoSet = { processes } }, new ItemId("Processes"),
                    from.AddSeconds(second)) { Interval = TimeSpan.FromSeconds(interval) }, RetrievalOptions.HistoricalPeriodic);
            // Process 2 adds 88 at the first time and 13 at the third; process 3 never runs on its device; the sample
            // whose interval is longer than the processes' sampling interval is left out.
            var samples = new[]
            {
                Sample(0, 1, Process(1, "NPU", 0), Process(2, "NPU", 0), Process(3, "GPU", 1)),
                Sample(1, 1, Process(1, "NPU", 0.25f), Process(2, "NPU", 0.875f), Process(3, "GPU", 1)),
                Sample(2, 1, Process(1, "NPU", 0.5f), Process(2, "NPU", 0.875f), Process(3, "GPU", 1)),
                Sample(3, 1, Process(1, "NPU", 0.75f), Process(2, "NPU", 1f), Process(3, "GPU", 1)),
                Sample(4, 2, Process(1, "NPU", 5f), Process(2, "NPU", 5f), Process(3, "GPU", 5)),
            };
            var npu = new SampleData(new CollectionDatatypeItem<AIAcceleratorStaticInfo>(
                new AIAcceleratorStaticInfo { DeviceInstanceId = "NPU", AcceleratorType = AcceleratorType.Npu }, new ItemId("NPU"), from), RetrievalOptions.LastNSamples);
            List<AIAcceleratorAnalysis> Run(Dictionary<Type, IEnumerable<SampleData>> data) =>
                analyzer.RunAnalysis(new AIAcceleratorAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(1), data, CancellationToken.None)
                    .Select(r => AIAcceleratorAnalysis.Parser.ParseFrom(r.SerializedBlob)).ToList();

            Assert.Contains("Not enough AIAcceleratorStaticInfo", Assert.ThrowsAny<DtpException>(() =>
                Run(new() { [typeof(ProcessInformationSet)] = samples, [typeof(AIAcceleratorStaticInfo)] = [] })).ToString());

            var analysis = Assert.Single(Run(new() { [typeof(ProcessInformationSet)] = samples, [typeof(AIAcceleratorStaticInfo)] = [npu] }));
            Assert.Equal(("NPU", AcceleratorType.Npu), (analysis.DeviceInstanceId, analysis.AcceleratorType));
            Assert.Equal((100f + 25 + 38) / 3, analysis.AvgUtilizationPercentage!.Value, 0.001f);
            Assert.Equal(100f, analysis.MaxUtilizationPercentage);
            var third = 100f / 3;
            Assert.Equal([0, 0, 0, third, third, 0, 0, 0, 0, 0, third], new[]
            {
                analysis.Utilization0InPercentage, analysis.Utilization1To10InPercentage, analysis.Utilization11To20InPercentage,
                analysis.Utilization21To30InPercentage, analysis.Utilization31To40InPercentage, analysis.Utilization41To50InPercentage,
                analysis.Utilization51To60InPercentage, analysis.Utilization61To70InPercentage, analysis.Utilization71To80InPercentage,
                analysis.Utilization81To90InPercentage, analysis.Utilization91To100InPercentage,
            }.Select(v => v!.Value));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
