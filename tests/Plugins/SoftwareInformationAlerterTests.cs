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
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 137: the software information alerter, loaded beside the TechHub service's alert manager. It alerts on each change
/// of the BIOS version and of the operating system version between samples in time order.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SoftwareInformationAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnEachVersionChangeInTimeOrder()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.SoftwareInformationAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<SoftwareInformationAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SoftwareInformationAlerter started", log);
            var client = ClientAppId.New();
            var start = DateTimeOffset.UtcNow.AddHours(-5);
            List<IMessage> Run(IMessage alert, IAlertParameters parameters, Type type, params (int Hour, IMessage Data)[] samples) =>
                alerter.RunAlert(((IMetadataProvider<AlertDatatypeMetadata>)alert).Metadata.DatatypeId, ItemId.All, new() { [client] = parameters },
                        new() { [type] = samples.Select(s => new SampleData((IDatatypeItem)Activator.CreateInstance(
                            typeof(CollectionDatatypeItem<>).MakeGenericType(type), s.Data, new ItemId(type.Name + "_0"), start.AddHours(s.Hour))!, RetrievalOptions.LastNSamples)).ToList() },
                        CancellationToken.None)[client]
                    .Select(a => alert.Descriptor.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();

            // Given out of order: in time the versions run A, A, B, C.
            Assert.Equal([new BiosVersionChangeAlert { PreviousBiosVersion = "A", CurrentBiosVersion = "B" }, new BiosVersionChangeAlert { PreviousBiosVersion = "B", CurrentBiosVersion = "C" }],
                Run(new BiosVersionChangeAlert(), new BiosVersionChangeAlertParameters(), typeof(BiosInfo),
                    (3, new BiosInfo { BiosFullVersion = "C" }), (0, new BiosInfo { BiosFullVersion = "A" }), (2, new BiosInfo { BiosFullVersion = "B" }), (1, new BiosInfo { BiosFullVersion = "A" })));
            Assert.Equal([new OperatingSystemChangeAlert { PreviousOperatingSystem = "10.0.1", CurrentOperatingSystem = "10.0.2" }],
                Run(new OperatingSystemChangeAlert(), new OperatingSystemChangeAlertParameters(), typeof(OperatingSystemInfo),
                    (1, new OperatingSystemInfo { OSVersion = "10.0.2" }), (0, new OperatingSystemInfo { OSVersion = "10.0.1" })));
            Assert.Empty(Run(new OperatingSystemChangeAlert(), new OperatingSystemChangeAlertParameters(), typeof(OperatingSystemInfo), (0, new OperatingSystemInfo { OSVersion = "10.0.1" })));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(new BiosVersionChangeAlert(), new BiosVersionChangeAlertParameters(), typeof(BiosInfo)));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
