using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 194: the event log analyzer, loaded beside the TechHub service's analysis manager. It gathers the uptime reports,
/// Wi-Fi connect and wireless security events of the analysed range and of the asked item into one history each.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class EventLogAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItGathersTheSamplesOfTheRangeAndItemIntoOneHistory()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.EventLogAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<EventLogAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.EventLogAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Sample<T>(T data, int minute, string item = "Item_0") where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId(item), from.AddMinutes(minute)), RetrievalOptions.HistoricalNonPeriodic);
            T Run<T>(IMessage analysis, ItemId item, Type type, params SampleData[] samples) where T : IMessage<T>, new() =>
                new MessageParser<T>(() => new T()).ParseFrom(analyzer.RunAnalysis(((IMetadataProvider<AnalysisDatatypeMetadata>)analysis).Metadata.DatatypeId, item, from, from.AddMinutes(40),
                    new() { [type] = samples }, CancellationToken.None).Single().SerializedBlob);

            var first = new OperatingSystemUptimeInfo { FromStartup = true, LastBiosBootDuration = 7 };
            var second = new OperatingSystemUptimeInfo { LastBiosBootDuration = 9 };
            var uptime = new[] { Sample(first, 0), Sample(new OperatingSystemUptimeInfo { LastBiosBootDuration = 1 }, -1), Sample(second, 40), Sample(new OperatingSystemUptimeInfo(), 10, "Item_1") };
            Assert.Equal([first, second], Run<OperatingSystemUptimeAnalysis>(new OperatingSystemUptimeAnalysis(), new ItemId("Item_0"), typeof(OperatingSystemUptimeInfo), uptime).HistoricalData);
            Assert.Equal(3, Run<OperatingSystemUptimeAnalysis>(new OperatingSystemUptimeAnalysis(), ItemId.All, typeof(OperatingSystemUptimeInfo), uptime).HistoricalData.Count);
            // Data outside the range is no history, and no data at all is too little.
            Assert.Throws<DtpException>(() => Run<OperatingSystemUptimeAnalysis>(new OperatingSystemUptimeAnalysis(), ItemId.All, typeof(OperatingSystemUptimeInfo), Sample(first, 41)));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run<OperatingSystemUptimeAnalysis>(new OperatingSystemUptimeAnalysis(), ItemId.All, typeof(OperatingSystemUptimeInfo)));

            var wifi = new WiFiConnectEvent();
            Assert.Equal([wifi], Run<WiFiConnectAnalysis>(new WiFiConnectAnalysis(), ItemId.All, typeof(WiFiConnectEvent), Sample(wifi, 5)).HistoricalData);
            var security = new WirelessSecurityEvent();
            Assert.Equal([security], Run<WirelessSecurityAnalysis>(new WirelessSecurityAnalysis(), ItemId.All, typeof(WirelessSecurityEvent), Sample(security, 5)).HistoricalData);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
