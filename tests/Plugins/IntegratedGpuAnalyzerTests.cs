using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 090: the integrated GPU analyzer, loaded beside the TechHub service's analysis manager. Per item it sums up each
/// engine's utilisation over the readings of the analysed range that carry it, with the latest reading of each.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class IntegratedGpuAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpEachEngineOverTheReadingsThatCarryIt()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.IntegratedGpuAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<IntegratedGpuAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.IntegratedGpuAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Reading(int minute, double? gfx, double? media, string item = "IGpu") =>
                new(new CollectionDatatypeItem<IntegratedGpuData>(new IntegratedGpuData { Info = new IGfxInfo { GfxEngineUtilization = gfx, MediaEngineUtilization = media } },
                    new ItemId(item), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            // Out of the range, without any engine value or of another item: left out of the IGpu item.
            var readings = new[] { Reading(1, 10, null), Reading(2, 30, 5), Reading(3, 20, null), Reading(4, null, null), Reading(90, 100, 100), Reading(2, 99, 99, "Other") };

            var results = analyzer.RunAnalysis(new IntegratedGpuAnalysis().Metadata.DatatypeId, new ItemId("IGpu"), from, from.AddMinutes(30),
                new() { [typeof(IntegratedGpuData)] = readings }, CancellationToken.None);

            var analysis = IntegratedGpuAnalysis.Parser.ParseFrom(Assert.Single(results).SerializedBlob);
            var gfx = analysis.GfxEngineUtilizationStatistics;
            Assert.Equal(new float?[] { 10, 30, 20, 20 }, new[] { gfx.Minimum, gfx.Maximum, gfx.Average, gfx.Latest });
            var media = analysis.MediaEngineUtilizationStatistics;
            Assert.Equal(new float?[] { 5, 5, 5 }, new[] { media.Minimum, media.Maximum, media.Latest });
            Assert.Null(analysis.RenderEngineUtilizationStatistics);

            Assert.Equal(2, analyzer.RunAnalysis(new IntegratedGpuAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(30),
                new() { [typeof(IntegratedGpuData)] = readings }, CancellationToken.None).Count());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
