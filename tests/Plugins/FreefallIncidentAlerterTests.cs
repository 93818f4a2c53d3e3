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
/// 053: the freefall incident alerter, loaded beside the TechHub service's alert manager. It follows the sensor
/// readings in time order from each start, and alerts on each incident with its start moved back by the detection
/// delay (70 ms and the sensor's configured duration), its end and the height of the fall, ranked by how complete
/// the readings were.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class FreefallIncidentAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnEachIncidentWithItsHeightAndRanksTheIncompleteOnesLower()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.FreefallIncidentAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<FreefallIncidentAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.FreefallIncidentAlerter started", log);
            var start = DateTimeOffset.UtcNow.AddMinutes(-5);
            Timestamp At(int milliseconds) => Timestamp.FromDateTimeOffset(start.AddMilliseconds(milliseconds));
            SampleData Reading(FreefallSensorStatus status, int milliseconds, int durationMilliseconds = 0) =>
                new(new CollectionDatatypeItem<FreefallSensorReading>(new FreefallSensorReading { Status = status, Timestamp = At(milliseconds), Duration = Duration.FromTimeSpan(TimeSpan.FromMilliseconds(durationMilliseconds)) },
                    new ItemId("FreefallSensorData"), start.AddMilliseconds(milliseconds)), RetrievalOptions.Subscribe);
            SampleData Info(uint duration) =>
                new(new CollectionDatatypeItem<FreefallSensorInfo>(new FreefallSensorInfo { ConfiguredDurationInMillisecond = duration, ThresholdInMilligravity = 500, AccelerometerOutputDataRateInHertz = 400 },
                    new ItemId("FreefallSensorInfo"), start), RetrievalOptions.LastNSamples);
            var client = ClientAppId.New();
            Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>> Run(SampleData info, params SampleData[] readings) =>
                alerter.RunAlert(new FreefallIncidentAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new FreefallIncidentAlertParameters() },
                    new() { [typeof(FreefallSensorReading)] = readings, [typeof(FreefallSensorInfo)] = [info] }, CancellationToken.None);

            // A sensor info without a configured duration is of no use.
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(Info(0), Reading(FreefallSensorStatus.Started, 0)));

            // An ongoing reading before any start is dropped; the readings are taken in time order.
            var alerts = Run(Info(100), Reading(FreefallSensorStatus.Ended, 2000, 50), Reading(FreefallSensorStatus.Started, 1000), Reading(FreefallSensorStatus.Ongoing, 100, 100),
                Reading(FreefallSensorStatus.Ended, 300, 300), Reading(FreefallSensorStatus.Started, 0), Reading(FreefallSensorStatus.Ongoing, -100, 100))[client]
                .Select(a => (FreefallIncidentAlert.Parser.ParseFrom(a.Item2.SerializedBlob), ((AlertDatatypeItem<FreefallIncidentAlert>)a.Item2).AlertScore)).ToList();
            Assert.Equal(2, alerts.Count);
            // 170 ms of delay and 300 ms of fall: 0.47 s give 108 cm.
            Assert.Equal((At(-170), At(300), 108u, 1.0), (alerts[0].Item1.Start, alerts[0].Item1.End, alerts[0].Item1.HeightInCentimeters, alerts[0].AlertScore));
            Assert.Equal(100u, alerts[0].Item1.SensorInfo.ConfiguredDurationInMillisecond);
            // 170 ms of delay and the 50 ms that the end reading gives: 24 cm.
            Assert.Equal((At(830), At(2000), 24u, 1.0), (alerts[1].Item1.Start, alerts[1].Item1.End, alerts[1].Item1.HeightInCentimeters, alerts[1].AlertScore));

            // A lone start alerts as it stands, with the least confidence; no reading that starts gives no alert at all.
            var lone = Assert.Single(Run(Info(100), Reading(FreefallSensorStatus.Started, 0))[client]);
            Assert.Equal(0.25, ((AlertDatatypeItem<FreefallIncidentAlert>)lone.Item2).AlertScore);
            Assert.Equal((At(-170), At(0), 14u), (FreefallIncidentAlert.Parser.ParseFrom(lone.Item2.SerializedBlob).Start, FreefallIncidentAlert.Parser.ParseFrom(lone.Item2.SerializedBlob).End,
                FreefallIncidentAlert.Parser.ParseFrom(lone.Item2.SerializedBlob).HeightInCentimeters));
            Assert.False(Run(Info(100), Reading(FreefallSensorStatus.Ongoing, 0)).ContainsKey(client));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
