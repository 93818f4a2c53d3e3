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
using ConnectionType = Torritix.TechHub.Datatypes.AudioJackConnectivityData.Types.ConnectionType;
using StatusType = Torritix.TechHub.Datatypes.ServiceStatus.Types.StatusType;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 188: the audio jack connectivity analyzer, loaded beside the TechHub service's analysis manager. For each jack type
/// it estimates the time a device was plugged in, from the polled jack states and the change events between the
/// service's start and stop, and reports the longest covered time as the effective duration.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AudioJackConnectivityAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItEstimatesThePluggedTimeOfEachJackBetweenTheServicesStartAndStop()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.AudioJackConnectivityAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<AudioJackConnectivityAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.AudioJackConnectivityAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddDays(-1);
            Timestamp At(int hours) => from.AddHours(hours).ToTimestamp();
            AudioJackConnectivityData Jack(int hours, ConnectionType type, bool connected) => new() { Timestamp = At(hours), Type = type, IsConnected = connected };
            SampleData Sample<T>(T data, int hours) where T : class, Google.Protobuf.IMessage<T>, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.ICollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId("Item"), from.AddHours(hours)), RetrievalOptions.HistoricalPeriodic);
            // The service starts at 1 h and stops at 4 h; the analog jack is seen plugged at 2 h and unplugged at 3 h,
            // the optical jack is only ever seen empty.
            Dictionary<System.Type, IEnumerable<SampleData>> Data(bool withJacks) => new()
            {
                [typeof(OsBootInfo)] = [],
                [typeof(OsRestartShutdownInfo)] = [],
                [typeof(ServiceStatus)] = [Sample(new ServiceStatus { Status = StatusType.Booting, Timestamp = At(1) }, 1),
                    Sample(new ServiceStatus { Status = StatusType.Online, Timestamp = At(4) }, 4)],
                [typeof(AudioJackConnectivity)] = withJacks
                    ? [Sample(new AudioJackConnectivity { Data = Jack(2, ConnectionType.Analog3Point5Mm, true) }, 2), Sample(new AudioJackConnectivity { Data = Jack(2, ConnectionType.Optical, false) }, 2)]
                    : [],
                [typeof(AudioJackConnectivityChangeEvent)] = withJacks ? [Sample(new AudioJackConnectivityChangeEvent { Data = Jack(3, ConnectionType.Analog3Point5Mm, false) }, 3)] : [],
            };
            IEnumerable<IAnalysisDatatypeItem> Run(ItemId itemId, bool withJacks = true) =>
                analyzer.RunAnalysis(new AudioJackConnectivityAnalysis().Metadata.DatatypeId, itemId, from, from.AddHours(10), Data(withJacks), CancellationToken.None);

            var result = Assert.Single(Run(ItemId.All));
            Assert.Equal(new ItemId("AudioJack_Analog3Point5Mm"), result.ItemId);
            var analysis = AudioJackConnectivityAnalysis.Parser.ParseFrom(result.SerializedBlob);
            Assert.Equal(ConnectionType.Analog3Point5Mm, analysis.Type);
            Assert.Equal((TimeSpan.FromHours(2), TimeSpan.FromHours(3)), (analysis.TotalUsageDuration.ToTimeSpan(), analysis.EffectiveDuration.ToTimeSpan()));

            Assert.Empty(Run(new ItemId("AudioJack_Optical")));
            Assert.Throws<ArgumentOutOfRangeException>(() => Run(new ItemId("AudioJack_Rca")));
            Assert.Contains("Not enough AudioJackConnectivity", Assert.ThrowsAny<DtpException>(() => Run(ItemId.All, withJacks: false)).ToString());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
