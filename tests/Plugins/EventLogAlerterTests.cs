using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.GalveVex.Plugins;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 193: the event log alerter, loaded beside the TechHub service's alert manager. It alerts, in time order, on each
/// blue screen, application crash and hang that its samples read from the cache, leaving out crashes and hangs of no
/// named application.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class EventLogAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnEachCachedEventInTimeOrder()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.GalveVex.Plugins.EventLogAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<EventLogAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.GalveVex.Plugins.EventLogAlerter started", log);
            var client = ClientAppId.New();
            var start = DateTimeOffset.UtcNow.AddHours(-5);
            SampleData Sample<T>(T data, int hour, RetrievalOptions flag = RetrievalOptions.FromCache) where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId(typeof(T).Name + "_" + hour), start.AddHours(hour)), flag);
            List<IMessage> Run(IMessage alert, IAlertParameters parameters, Type type, params SampleData[] samples) =>
                alerter.RunAlert(((IMetadataProvider<AlertDatatypeMetadata>)alert).Metadata.DatatypeId, ItemId.All, new() { [client] = parameters },
                        new() { [type] = samples }, CancellationToken.None)[client]
                    .Select(a => alert.Descriptor.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();

            var late = new ApplicationCrashEvent { Name = "Editor", AppVersion = "2" };
            var early = new ApplicationCrashEvent { Name = "Editor", AppVersion = "1" };
            Assert.Equal([new ApplicationCrashAlert { AppCrashPeriodicData = early }, new ApplicationCrashAlert { AppCrashPeriodicData = late }],
                Run(new ApplicationCrashAlert(), new ApplicationCrashAlertParameters(), typeof(ApplicationCrashEvent),
                    Sample(late, 3), Sample(new ApplicationCrashEvent(), 2), Sample(early, 1), Sample(new ApplicationCrashEvent { Name = "Old" }, 0, RetrievalOptions.HistoricalNonPeriodic)));
            var hang = new ApplicationHangEvent { Name = "Viewer" };
            Assert.Equal([new ApplicationHangAlert { AppHangPeriodicData = hang }], Run(new ApplicationHangAlert(), new ApplicationHangAlertParameters(), typeof(ApplicationHangEvent), Sample(hang, 1)));
            var bsod = new BsodEvent { BugCheckDescription = "DRIVER_POWER_STATE_FAILURE" };
            Assert.Equal([new BsodAlert { BsodPeriodicData = bsod }], Run(new BsodAlert(), new BsodAlertParameters(), typeof(BsodEvent), Sample(bsod, 1)));
            var wer = new WERBsodEvent { BugCheckCode = "9f" };
            Assert.Equal([new WERBsodAlert { WERBsodPeriodicData = wer }], Run(new WERBsodAlert(), new WERBsodAlertParameters(), typeof(WERBsodEvent), Sample(wer, 1)));

            // Samples that do not come from the cache give no alert; no sample at all is too little.
            Assert.Empty(Run(new BsodAlert(), new BsodAlertParameters(), typeof(BsodEvent), Sample(bsod, 1, RetrievalOptions.Current)));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(new ApplicationHangAlert(), new ApplicationHangAlertParameters(), typeof(ApplicationHangEvent)));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
