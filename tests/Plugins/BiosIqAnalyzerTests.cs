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
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 153: the BIOS IQ analyzer, loaded beside the TechHub service's analysis manager. It gathers the distinct BIOS IQ
/// generic events of the item and the analysed range into one analysis.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BiosIqAnalyzerTests
{
    private static readonly DateTimeOffset From = DateTimeOffset.UtcNow.AddHours(-2);

    private static SampleData Event(string name, int minute, string item = "BiosIq_0") =>
        new(new CollectionDatatypeItem<BiosIqGenericEvent>(new BiosIqGenericEvent { EventName = name, LogTime = Timestamp.FromDateTimeOffset(From) },
            new ItemId(item), From.AddMinutes(minute)), RetrievalOptions.HistoricalNonPeriodic);

    [Fact]
    public void LoadedByItsAgentItGathersTheDistinctEventsOfTheItemAndRange()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.BiosIqAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<BiosIqAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BiosIqAnalyzer started", log);
            List<string> Run(ItemId item, params SampleData[] events) =>
                analyzer.RunAnalysis(new BiosIqGenericAnalysis().Metadata.DatatypeId, item, From, From.AddMinutes(30), new() { [typeof(BiosIqGenericEvent)] = events }, CancellationToken.None)
                    .SelectMany(r => BiosIqGenericAnalysis.Parser.ParseFrom(r.SerializedBlob).HistoricalData.Select(e => e.EventName)).ToList();

            // The same event twice, from either item, counts once; an event after the range is left out.
            var events = new[] { Event("A", 1), Event("A", 2, "BiosIq_1"), Event("B", 3, "BiosIq_1"), Event("C", 40) };
            Assert.Equal(["A", "B"], Run(ItemId.All, events));
            Assert.Equal(["A"], Run(new ItemId("BiosIq_0"), events));
            Assert.Throws<DtpException>(() => Run(ItemId.All, Event("C", 40)));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(ItemId.All));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
