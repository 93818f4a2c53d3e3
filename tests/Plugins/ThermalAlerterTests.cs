using Google.Protobuf.WellKnownTypes;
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
/// 082: the thermal alerter, loaded beside the TechHub service's alert manager. It alerts when the latest battery
/// session was on longer than a threshold while the latest SOC thermal analysis spent more than a threshold share
/// above 90 °C, and on each thermal trip that the BIOS logged.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ThermalAlerterTests
{
    private static SampleData Analysis<T>(T data, string item, int minutesAgo)
        where T : class, Google.Protobuf.IMessage<T>, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.Interfaces.IAnalysisDatatypeMetadata>, new() =>
        new(new AnalysisDatatypeItem<T>(data, new ItemId(item), DateTimeOffset.UtcNow.AddMinutes(-minutesAgo)), RetrievalOptions.LastSampleLastNDays);

    [Fact]
    public void LoadedByItsAgentItAlertsOnAHotSocInALongSessionAndOnEachThermalTrip()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ThermalAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<ThermalAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ThermalAlerter started", log);
            var client = ClientAppId.New();

            List<(ItemId, CpuHighTemperatureAlert)> Hot(float socAbove90To100) =>
                alerter.RunAlert(new CpuHighTemperatureAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new CpuHighTemperatureAlertParameters(10f, 10f) }, new()
                {
                    // The latest session counts, not the longer one before it.
                    [typeof(BatterySessionAnalysis)] = [Analysis(new BatterySessionAnalysis { HoursOn = 1 }, "Sessions", 60), Analysis(new BatterySessionAnalysis { HoursOn = 12 }, "Sessions", 0)],
                    // The latest SOC reading counts; a hotter reading elsewhere does not.
                    [typeof(ThermalAnalysis)] =
                    [
                        Analysis(new ThermalAnalysis { Location = ThermalLocation.SOC, TemperatureInCelsius90To100Percentage = 50f }, "Thermal_SOC", 60),
                        Analysis(new ThermalAnalysis { Location = ThermalLocation.SOC, TemperatureInCelsius90To100Percentage = socAbove90To100, TemperatureInCelsiusGt100Percentage = 3f }, "Thermal_SOC", 5),
                        Analysis(new ThermalAnalysis { Location = ThermalLocation.CpuInternal, TemperatureInCelsius90To100Percentage = 90f }, "Thermal_Cpu", 0),
                    ],
                }, CancellationToken.None)[client].Select(a => (a.Item2.ItemId, CpuHighTemperatureAlert.Parser.ParseFrom(a.Item2.SerializedBlob))).ToList();

            var (itemId, alert) = Assert.Single(Hot(8f));
            Assert.Equal(new ItemId("Thermal_SOC"), itemId);
            Assert.Equal((12f, 11f, 10f), (alert.HoursOn, alert.TemperatureInCelsiusGreaterThan90Percentage, alert.AlertThresholdTemperatureInCelsiusGreaterThan90Percentage));
            // Exactly at the threshold: no alert.
            Assert.Empty(Hot(7f));

            var tripped = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow.AddHours(-2));
            var trips = alerter.RunAlert(new ThermalTripAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new ThermalTripAlertParameters() }, new()
            {
                [typeof(ThermalBiosLog)] = [new SampleData(new CollectionDatatypeItem<ThermalBiosLog>(new ThermalBiosLog
                {
                    Attributes = new BiosLogAttributes { Timestamp = tripped }, EventCode = ThermalEventCode.CpuThermalTrip,
                }, new ItemId("ThermalBiosLog_0"), DateTimeOffset.UtcNow), RetrievalOptions.ApplicationAndSystemLog)],
            }, CancellationToken.None)[client].Select(a => ThermalTripAlert.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();
            Assert.Equal([new ThermalTripAlert { Timestamp = tripped, EventCode = ThermalEventCode.CpuThermalTrip }], trips);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
