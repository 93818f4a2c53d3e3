using Google.Protobuf.WellKnownTypes;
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
/// 159: the SMI analyzer, loaded beside the TechHub service's analysis manager. It sums up the durations of the SMI
/// occurrences of each key and trigger.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SmiAnalyzerTests
{
    internal static SampleData Occurrence(int key, double milliseconds, SmiTrigger trigger = SmiTrigger.Wmi, string item = "Smi_0") =>
        new(new CollectionDatatypeItem<SmiOccurrence>(new SmiOccurrence
        {
            Key = key,
            Trigger = trigger,
            Signature = new SmiSignature { Key = key },
            Duration = Duration.FromTimeSpan(TimeSpan.FromMilliseconds(milliseconds)),
        }, new ItemId(item), DateTimeOffset.UtcNow.AddMinutes(-5)), RetrievalOptions.HistoricalNonPeriodic);

    [Fact]
    public void LoadedByItsAgentItSumsUpTheDurationsOfEachKeyAndTrigger()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.SmiAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<SmiAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SmiAnalyzer started", log);
            List<SmiDurationAnalysis> Run(params SampleData[] occurrences) =>
                analyzer.RunAnalysis(new SmiDurationAnalysis().Metadata.DatatypeId, ItemId.All, DateTimeOffset.UtcNow.AddHours(-1), DateTimeOffset.UtcNow,
                        new() { [typeof(SmiOccurrence)] = occurrences }, CancellationToken.None)
                    .Select(r => SmiDurationAnalysis.Parser.ParseFrom(r.SerializedBlob)).ToList();

            var analyses = Run(Occurrence(7, 1), Occurrence(7, 2), Occurrence(7, 6), Occurrence(7, 4, SmiTrigger.Ioctl), Occurrence(8, 9));

            Assert.Equal([(7, 3ul), (7, 1ul), (8, 1ul)], analyses.Select(a => (a.Signature.Key!.Value, a.Count!.Value)));
            var first = analyses[0];
            Assert.Equal((3.0, 6.0, 1.0, 2.0), (first.AverageDuration.ToTimeSpan().TotalMilliseconds, first.MaximumDuration.ToTimeSpan().TotalMilliseconds,
                first.MinimumDuration.ToTimeSpan().TotalMilliseconds, first.Median.ToTimeSpan().TotalMilliseconds));
            // Each device is summed up on its own, even for the same key and trigger.
            Assert.Equal([1ul, 1ul], Run(Occurrence(7, 1), Occurrence(7, 9, item: "Smi_1")).Select(a => a.Count!.Value));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
