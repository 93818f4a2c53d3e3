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
/// 197: the Rj45 connectivity analyzer, loaded beside the TechHub service's analysis manager. For each connection kind
/// it estimates the hours an Rj45 link of that kind was in use, from the in-use readings and the change events.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class Rj45ConnectivityAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItEndsTheBuiltInUseAtItsDisconnectionAndNeedsReadingsOrEvents()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.Rj45ConnectivityAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<Rj45ConnectivityAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.Rj45ConnectivityAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-2);
            SampleData Reading(int minute) =>
                new(new CollectionDatatypeItem<Rj45Connectivity>(new Rj45Connectivity { BuiltInConnectionInUse = true, UsbConnectionInUse = false },
                    new ItemId("Rj45Connectivity"), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            var unplugged = new Rj45ConnectivityChangeEvent
            {
                CurrentConnectivityType = Rj45ConnectivityType.ConnectivityDisconnected,
                PreviousConnectivityType = Rj45ConnectivityType.ConnectedByBuiltIn,
                Timestamp = Timestamp.FromDateTimeOffset(from.AddMinutes(30)),
            };
            List<IAnalysisDatatypeItem> Run(SampleData[] readings, SampleData[] events) =>
                analyzer.RunAnalysis(new Rj45ConnectivityAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(60), new()
                {
                    [typeof(OsBootInfo)] = [],
                    [typeof(OsRestartShutdownInfo)] = [],
                    [typeof(ServiceStatus)] = [],
                    [typeof(Rj45Connectivity)] = readings,
                    [typeof(Rj45ConnectivityChangeEvent)] = events,
                }, CancellationToken.None).ToList();

            // In use from the start of the range to the unplugging at 30 minutes, then out of use to its end; the USB and
            // docking station links were never in use and give no record.
            var item = Assert.Single(Run([Reading(10), Reading(20)],
                [new(new CollectionDatatypeItem<Rj45ConnectivityChangeEvent>(unplugged, new ItemId("Rj45ConnectivityChange"), from.AddMinutes(30)), RetrievalOptions.HistoricalNonPeriodic)]));
            var analysis = Rj45ConnectivityAnalysis.Parser.ParseFrom(item.SerializedBlob);
            Assert.Equal(new ItemId("Rj45_ConnectedByBuiltIn"), item.ItemId);
            Assert.Equal(Rj45ConnectivityType.ConnectedByBuiltIn, analysis.Type);
            Assert.Equal((TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(60)), (analysis.TotalUsageDuration.ToTimeSpan(), analysis.EffectiveDuration.ToTimeSpan()));

            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run([], []));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
