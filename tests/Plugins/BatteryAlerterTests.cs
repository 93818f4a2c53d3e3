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
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 037: the battery alerter, loaded beside the TechHub service's alert manager. It alerts on a large drop or a low
/// full charge capacity, on a changed battery name or serial number, and, at most once a day each, on the permanent
/// and soft failure codes of the manufacturer access code.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BatteryAlerterTests
{
    private static readonly DateTimeOffset Start = DateTimeOffset.UtcNow.AddHours(-10);

    private static SampleData Sample<T>(T data, int hour, string item = "Battery_0", RetrievalOptions flag = RetrievalOptions.LastNDays)
        where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
        new(new CollectionDatatypeItem<T>(data, new ItemId(item), Start.AddHours(hour)), flag);

    private static void WithAlerter(Action<Func<IMessage, IAlertParameters, Dictionary<Type, IEnumerable<SampleData>>, List<IMessage>>> test)
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.BatteryAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<BatteryAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BatteryAlerter started", log);
            var client = ClientAppId.New();
            test((alert, parameters, dependencies) =>
                alerter.RunAlert(((IMetadataProvider<AlertDatatypeMetadata>)alert).Metadata.DatatypeId, ItemId.All, new() { [client] = parameters }, dependencies, CancellationToken.None)[client]
                    .Select(a => alert.Descriptor.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }

    [Fact]
    public void LoadedByItsAgentItAlertsOnALargeCapacityDropAndOnAFullChargeCapacityUnderTheDesignShare()
    {
        WithAlerter(run =>
        {
            var statics = new[] { Sample(new BatteryStaticData { DesignCapacityInmAh = 5000, SerialNumber = 7, Eppid = "E1" }, 0) };
            var dynamics = new[]
            {
                Sample(new BatteryDynamicData { FullChargeCapacityInmAh = 5000 }, 1),
                Sample(new BatteryDynamicData { FullChargeCapacityInmAh = 3900 }, 3),
                Sample(new BatteryDynamicData { FullChargeCapacityInmAh = 4950 }, 1, "Battery_1"),
                Sample(new BatteryDynamicData { FullChargeCapacityInmAh = 4950 }, 3, "Battery_1"),
            };
            var dependencies = new Dictionary<Type, IEnumerable<SampleData>> { [typeof(BatteryStaticData)] = statics, [typeof(BatteryDynamicData)] = dynamics };

            Assert.Equal([new BatteryLargeDropCapacityAlert { FirstFullChargeCapacityInmAh = 5000, LastFullChargeCapacityInmAh = 3900, SerialNumber = 7, EPPID = "E1" }],
                run(new BatteryLargeDropCapacityAlert(), new BatteryLargeDropCapacityAlertParameters(1100), dependencies));
            Assert.Empty(run(new BatteryLargeDropCapacityAlert(), new BatteryLargeDropCapacityAlertParameters(1101), dependencies));

            // 3900 mAh is 78% of the design capacity; Battery_1 has no design capacity and is only logged.
            Assert.Equal([new BatteryLowRemainingCapacityAlert { DesignCapacityInmAh = 5000, FullChargeCapacityInmAh = 3900, EPPID = "E1" }],
                run(new BatteryLowRemainingCapacityAlert(), new BatteryLowRemainingCapacityAlertParameters(80), dependencies));
            Assert.Empty(run(new BatteryLowRemainingCapacityAlert(), new BatteryLowRemainingCapacityAlertParameters(78), dependencies));

            dependencies[typeof(BatteryDynamicData)] = [];
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => run(new BatteryLargeDropCapacityAlert(), new BatteryLargeDropCapacityAlertParameters(1), dependencies));
        });
    }

    [Fact]
    public void ANameChangeAlertsWhateverItsCaseAndASerialNumberChangeAlertsOnceForEachChange()
    {
        WithAlerter(run =>
        {
            var statics = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(BatteryStaticData)] =
                [
                    Sample(new BatteryStaticData { Name = "A", SerialNumber = 1 }, 2),
                    Sample(new BatteryStaticData { Name = "a", SerialNumber = 2 }, 1),
                    Sample(new BatteryStaticData { Name = "A", SerialNumber = 1 }, 0),
                    Sample(new BatteryStaticData { Name = "B", SerialNumber = 1 }, 3),
                ],
            };

            Assert.Equal([new BatteryModuleChangeAlert { PreviousName = "A", CurrentName = "B" }],
                run(new BatteryModuleChangeAlert(), new BatteryModuleChangeAlertParameters(), statics));
            Assert.Equal([new BatterySerialNumberChangeAlert { PreviousSerialNumber = 1, CurrentSerialNumber = 2 }, new BatterySerialNumberChangeAlert { PreviousSerialNumber = 2, CurrentSerialNumber = 1 }],
                run(new BatterySerialNumberChangeAlert(), new BatterySerialNumberChangeAlertParameters(), statics));
        });
    }

    [Fact]
    public void FailureCodesOfDynamicSamplesAlertAtMostOnceADayEach()
    {
        WithAlerter(run =>
        {
            Dictionary<Type, IEnumerable<SampleData>> Codes(params uint[] codes) => new()
            {
                [typeof(BatteryDynamicData)] = codes.Select((c, i) => Sample(new BatteryDynamicData { ManufacturerAccessCode = c }, i, flag: RetrievalOptions.Dynamic))
                    .Append(Sample(new BatteryDynamicData { ManufacturerAccessCode = 0x0900 }, 5, flag: RetrievalOptions.LastNSamples)).ToList(),
                [typeof(BatteryStaticData)] = [Sample(new BatteryStaticData { Eppid = "E1" }, 0)],
            };

            Assert.Empty(run(new BatteryPermanentFailureAlert(), new BatteryPermanentFailureAlertParameters(), Codes(0x0A12)));
            Assert.Equal([new BatteryPermanentFailureAlert { ManufacturerAccessCode = 0x1934, Eppid = "E1" }],
                run(new BatteryPermanentFailureAlert(), new BatteryPermanentFailureAlertParameters(), Codes(0x1934, 0x0B00)));
            Assert.Equal([new BatterySoftFailureAlert { ManufacturerAccessCode = 0x0A12, Eppid = "E1" }, new BatterySoftFailureAlert { ManufacturerAccessCode = 0x0B00, Eppid = "E1" }],
                run(new BatterySoftFailureAlert(), new BatterySoftFailureAlertParameters(), Codes(0x0912, 0x0A12, 0x0B00)));

            // Both have alerted today, so neither looks again, not even at missing data.
            Assert.Empty(run(new BatteryPermanentFailureAlert(), new BatteryPermanentFailureAlertParameters(), Codes(0x0900)));
            Assert.Empty(run(new BatterySoftFailureAlert(), new BatterySoftFailureAlertParameters(), new() { [typeof(BatteryDynamicData)] = [], [typeof(BatteryStaticData)] = [] }));
        });
    }
}
