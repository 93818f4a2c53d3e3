using Google.Protobuf.WellKnownTypes;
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
using DockStateType = Torritix.TechHub.Datatypes.DockStateEvent.Types.DockStateType;
using StatusType = Torritix.TechHub.Datatypes.ServiceStatus.Types.StatusType;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 158: the dock analyzer, loaded beside the TechHub service's analysis manager. Per dock (by its device path) it
/// counts the insertions and removals and estimates the docked sessions between the service's start and stop.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class DockAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItCountsEachDocksInsertionsAndRemovalsAndItsDockedTime()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.DockAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<DockAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.DockAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddDays(-1);
            SampleData Sample<T>(T data, int hours) where T : class, Google.Protobuf.IMessage<T>, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.ICollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId("Item"), from.AddHours(hours)), RetrievalOptions.HistoricalPeriodic);
            SampleData State(int hours, DockStateType type) => Sample(new DockStateEvent { DevicePath = "hid#dock", StateType = type, Timestamp = from.AddHours(hours).ToTimestamp() }, hours);
            // The service runs from 1 h to 6 h; the dock is seen and connected at 2 h and removed at 4 h.
            Dictionary<System.Type, IEnumerable<SampleData>> Data(params SampleData[] states) => new()
            {
                [typeof(DockInfo)] = [Sample(new DockInfo { DevicePath = "hid#dock", MarketingName = "WD" }, 2)],
                [typeof(DockStateEvent)] = states,
                [typeof(OsBootInfo)] = [],
                [typeof(OsRestartShutdownInfo)] = [],
                [typeof(ServiceStatus)] = [Sample(new ServiceStatus { Status = StatusType.Running, Timestamp = from.AddHours(1).ToTimestamp() }, 1),
                    Sample(new ServiceStatus { Status = StatusType.Paused, Timestamp = from.AddHours(6).ToTimestamp() }, 6)],
            };
            IEnumerable<IAnalysisDatatypeItem> Run(ItemId itemId, Dictionary<System.Type, IEnumerable<SampleData>> data) =>
                analyzer.RunAnalysis(new DockAnalysis().Metadata.DatatypeId, itemId, from, from.AddHours(10), data, CancellationToken.None);

            var result = Assert.Single(Run(new ItemId("DockAnalysis_Hid#Dock"), Data(State(2, DockStateType.Connected), State(4, DockStateType.Removal))));
            Assert.Equal(new ItemId("DockAnalysis_HID#DOCK"), result.ItemId);
            var analysis = DockAnalysis.Parser.ParseFrom(result.SerializedBlob);
            Assert.Equal(("HID#DOCK", 1u, 1u, 2f), (analysis.DevicePath, analysis.InsertionCount, analysis.RemovalCount, analysis.DockingHours));
            var session = Assert.Single(analysis.DockingSessions);
            Assert.Equal((from.AddHours(2), from.AddHours(4)), (session.StartTime.ToDateTimeOffset(), session.EndTime.ToDateTimeOffset()));

            Assert.Empty(Run(new ItemId("DockAnalysis_Other"), Data(State(2, DockStateType.Connected))));
            Assert.Contains("DockStateEvent", Assert.ThrowsAny<DtpException>(() => Run(ItemId.All, Data())).ToString());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
