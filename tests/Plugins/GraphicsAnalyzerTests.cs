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
/// 149: the graphics analyzer, loaded beside the TechHub service's analysis manager. Per adapter it sums up the dynamic
/// readings of either vendor's graphics in the analysed range; a missing usage counts as idle, a missing clock,
/// temperature or fan reading is left out.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class GraphicsAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpEachAdaptersReadingsWithMissingUsageAsIdle()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.GraphicsAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<GraphicsAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.GraphicsAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Amd(int minute, uint? usage, uint? clock, float? fan, string item = "DiscreteGraphics_A") =>
                new(new CollectionDatatypeItem<AmdGraphicDynamicInfo>(new AmdGraphicDynamicInfo { Usage = usage, CurrentGpuFrequencyInKhz = clock, FanPercentage = fan },
                    new ItemId(item), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            // Out of the range: left out.
            var amd = new[] { Amd(1, 40, 1000, 0), Amd(2, null, null, 50), Amd(3, 80, 3000, null), Amd(4, 0, 2000, 0), Amd(90, 100, 9000, 100), Amd(1, 10, 10, 10, "DiscreteGraphics_B") };
            List<AmdGraphicsAnalysis> RunAmd(ItemId itemId, IEnumerable<SampleData> samples) =>
                analyzer.RunAnalysis(new AmdGraphicsAnalysis().Metadata.DatatypeId, itemId, from, from.AddMinutes(30),
                    new() { [typeof(AmdGraphicDynamicInfo)] = samples }, CancellationToken.None).Select(r => AmdGraphicsAnalysis.Parser.ParseFrom(r.SerializedBlob)).ToList();

            var analysis = Assert.Single(RunAmd(new ItemId("DiscreteGraphics_A"), amd));
            Assert.Equal(new float?[] { 0, 80, 30 }, new[] { analysis.GpuUtilization.Minimum, analysis.GpuUtilization.Maximum, analysis.GpuUtilization.Average });
            Assert.Equal(50f, analysis.GpuUtilization0InPct);
            Assert.Equal(new float?[] { 1000, 3000, 2000 }, new[] { analysis.GpuFrequencyInKhz.Minimum, analysis.GpuFrequencyInKhz.Maximum, analysis.GpuFrequencyInKhz.Average });
            Assert.Equal(200f / 3, analysis.FanSpeed0InPct!.Value, 0.001f);
            Assert.Equal(2, RunAmd(ItemId.All, amd).Count);
            Assert.Empty(RunAmd(new ItemId("DiscreteGraphics_C"), amd));
            Assert.Contains("Lack of AmdGraphicDynamicInfo", Assert.ThrowsAny<DtpException>(() => RunAmd(ItemId.All, [])).ToString());

            var nvidia = NvidiaGraphicsAnalysis.Parser.ParseFrom(Assert.Single(analyzer.RunAnalysis(new NvidiaGraphicsAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(30),
                new() { [typeof(NvidiaGraphicDynamicInfo)] = [new SampleData(new CollectionDatatypeItem<NvidiaGraphicDynamicInfo>(
                    new NvidiaGraphicDynamicInfo { GpuUtilization = 30, TemperatureCelsius = 60 }, new ItemId("DiscreteGraphics_N"), from.AddMinutes(5)), RetrievalOptions.LastNSamples)] },
                CancellationToken.None)).SerializedBlob);
            Assert.Equal((30f, 100f, 60f), (nvidia.GpuUtilization.Average, nvidia.MemoryUtilization0InPct, nvidia.TemperatureInCelsius.Maximum));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
