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
/// 110: the freefall event alerter, loaded beside the TechHub service's alert manager. It alerts once on each start
/// time of the freefall sensor's Started readings, of every sensor or of the one asked for.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class FreefallEventAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnceForEachStartTimeOfTheStartedReadings()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.FreefallEventAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<FreefallEventAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.FreefallEventAlerter started", log);
            var start = DateTimeOffset.UtcNow.AddMinutes(-5);
            SampleData Reading(FreefallSensorStatus status, int second, string item) =>
                new(new CollectionDatatypeItem<FreefallSensorReading>(new FreefallSensorReading { Status = status, Timestamp = Timestamp.FromDateTimeOffset(start.AddSeconds(second)) },
                    new ItemId(item), start.AddSeconds(second)), RetrievalOptions.Subscribe);
            var client = ClientAppId.New();
            List<(Timestamp, ItemId)> Run(ItemId itemId, params SampleData[] readings) =>
                alerter.RunAlert(new FreefallEventAlert().Metadata.DatatypeId, itemId, new() { [client] = new FreefallEventAlertParameters() },
                        new() { [typeof(FreefallSensorReading)] = readings }, CancellationToken.None)[client]
                    .Select(a => (FreefallEventAlert.Parser.ParseFrom(a.Item2.SerializedBlob).Start, a.Item2.ItemId)).ToList();

            SampleData[] readings =
            [
                Reading(FreefallSensorStatus.Started, 0, "Sensor_A"), Reading(FreefallSensorStatus.Ongoing, 1, "Sensor_A"),
                Reading(FreefallSensorStatus.Started, 0, "Sensor_B"), Reading(FreefallSensorStatus.Started, 9, "Sensor_B"), Reading(FreefallSensorStatus.Ended, 10, "Sensor_B"),
            ];
            // One start time alerts once, under the first sensor that gave it.
            Assert.Equal([(Timestamp.FromDateTimeOffset(start), new ItemId("Sensor_A")), (Timestamp.FromDateTimeOffset(start.AddSeconds(9)), new ItemId("Sensor_B"))],
                Run(ItemId.All, readings));
            Assert.Equal([(Timestamp.FromDateTimeOffset(start), new ItemId("Sensor_B")), (Timestamp.FromDateTimeOffset(start.AddSeconds(9)), new ItemId("Sensor_B"))],
                Run(new ItemId("Sensor_B"), readings));
            Assert.Empty(Run(ItemId.All, Reading(FreefallSensorStatus.Ongoing, 1, "Sensor_A")));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(ItemId.All));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
