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
/// 096: the network analyzer, loaded beside the TechHub service's analysis manager. For each adapter it counts the
/// packets between its samples of the range (a counter that drops has been reset), the time it moved bytes, and the
/// traffic of each application on it.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class NetworkAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItCountsEachAdaptersPacketsActivityAndApplicationTraffic()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.NetworkAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<NetworkAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.NetworkAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            var ethernet = new ItemId("NetworkAdapter_E");
            SampleData State(int minute, long sent, long bytesSent) =>
                new(new CollectionDatatypeItem<NetworkDynamicInfo>(new NetworkDynamicInfo { NumberOfPacketsSent = sent, BytesSent = bytesSent, BytesReceived = 0 },
                    ethernet, from.AddMinutes(minute)) { Interval = TimeSpan.FromMinutes(10) }, RetrievalOptions.HistoricalPeriodic);
            SampleData Usage(string adapter, string module, ulong received) =>
                new(new CollectionDatatypeItem<NetworkDataUsageInfo>(new NetworkDataUsageInfo
                {
                    AdapterName = adapter,
                    AppDataUsage = { new ApplicationInfoWithNetworkUsage { ModulePath = module, IPv4ReceivedTotalInBytes = received, IPv6ReceivedTotalInBytes = 10 } },
                }, new ItemId("NetworkDataUsage_" + adapter), from.AddMinutes(5)), RetrievalOptions.HistoricalPeriodic);

            var item = Assert.Single(analyzer.RunAnalysis(new NetworkAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(60), new()
            {
                [typeof(WWANStaticData)] = [],
                [typeof(NetworkStaticInfo)] = [new(new CollectionDatatypeItem<NetworkStaticInfo>(
                    new NetworkStaticInfo { AdapterName = "Ethernet", PhysicalMedium = PhysicalMedium.WiredLan }, ethernet, from), RetrievalOptions.LastNSamples)],
                // The counter drops from 150 to 20: reset, so 20 were sent since; the second sample moved no bytes.
                [typeof(NetworkDynamicInfo)] = [State(10, 100, 1000), State(20, 150, 1000), State(30, 20, 1200)],
                [typeof(NetworkDataUsageInfo)] = [Usage("Ethernet", "a.exe", 100), Usage("Ethernet", "A.EXE", 50), Usage("Ethernet", "", 7), Usage("Wi-Fi", "a.exe", 1000)],
            }, CancellationToken.None));
            Assert.Equal(ethernet, item.ItemId);
            var analysis = NetworkAnalysis.Parser.ParseFrom(item.SerializedBlob);
            Assert.Equal(("Ethernet", PhysicalMedium.WiredLan), (analysis.AdapterName, analysis.PhysicalMedium));
            Assert.Equal(70, analysis.SentPacketCount);
            Assert.Equal(TimeSpan.FromMinutes(10), analysis.TotalActivityTime.ToTimeSpan());
            var app = Assert.Single(analysis.AppsDataUsage);
            Assert.Equal(("a.exe", 150UL, 20UL), (app.ModulePath, app.IPv4ReceivedTotalInBytes, app.IPv6ReceivedTotalInBytes));
            Assert.Equal(170UL, analysis.TotalBytesReceived);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
