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
/// 127: the OS/system performance analyzer, loaded beside the TechHub service's analysis manager. It sums up the
/// processor queue lengths and thread counts of the samples in the analysed range.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class OsSystemPerfAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpTheQueueLengthsAndThreadCountsOfTheRange()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.OsSystemPerfAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<OsSystemPerfAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.OsSystemPerfAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Sample(int minute, ulong? queue, ulong? threads) =>
                new(new CollectionDatatypeItem<OSSystemPerf>(new OSSystemPerf { ProcessorQueueLength = queue, Threads = threads },
                    new ItemId("OSSystemPerf"), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            var id = new OsSystemPerfAnalysis().Metadata.DatatypeId;
            OsSystemPerfAnalysis Run(params SampleData[] samples) => OsSystemPerfAnalysis.Parser.ParseFrom(analyzer.RunAnalysis(id, ItemId.All, from, from.AddMinutes(40),
                new() { [typeof(OSSystemPerf)] = samples }, CancellationToken.None).Single().SerializedBlob);

            // Out of the range: were it counted, a length over 20 would show.
            var analysis = Run(Sample(-5, 30, 5000), Sample(0, 0, 1000), Sample(10, 2, 1200), Sample(20, 8, 1400), Sample(30, null, null));

            Assert.Equal((8f, 0f, 2.5f), (analysis.PQL.Statistics.Maximum, analysis.PQL.Statistics.Minimum, analysis.PQL.Statistics.Average));
            // A missing reading counts as a length of 0.
            Assert.Equal((50f, 25f, 25f, 0f, 0f), (analysis.PQL.Length0InPct, analysis.PQL.Length2InPct, analysis.PQL.Length6To10InPct, analysis.PQL.LengthGT20InPct, analysis.PQL.Length1InPct));
            Assert.Equal((1400f, 0f, 900f), (analysis.ThreadCount.Statistics.Maximum, analysis.ThreadCount.Statistics.Minimum, analysis.ThreadCount.Statistics.Average));

            // Samples that all lie outside the range give empty parts; no samples at all is an error.
            Assert.Equal(new OsSystemPerfAnalysis { PQL = new(), ThreadCount = new() }, Run(Sample(-5, 1, 1)));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
