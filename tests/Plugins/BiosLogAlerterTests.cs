using Google.Protobuf;
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;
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
/// 040: the BIOS log alerter, loaded beside the TechHub service's alert manager. It alerts on each updated BIOS LED
/// log entry logged after its last check, and once on the thermal shutdowns of the power log when they reach the threshold.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BiosLogAlerterTests
{
    private static SampleData Led(byte code, RetrievalOptions flag) =>
        new(new CollectionDatatypeItem<BiosLedBiosLog>(new BiosLedBiosLog
        {
            EventCode = (BiosLedEventCode)code,
            Attributes = new BiosLogAttributes { Name = $"Led{code}", Timestamp = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow.AddMinutes(-code)) },
        }, new ItemId($"BiosBiosLedLog_{code}"), DateTimeOffset.UtcNow), flag);

    private static SampleData Power(PowerEventCode code) =>
        new(new CollectionDatatypeItem<PowerBiosLog>(new PowerBiosLog { EventCode = code }, new ItemId($"BiosPowerLog_{(int)code}"), DateTimeOffset.UtcNow), RetrievalOptions.LastNDays);

    [Fact]
    public void LoadedByItsAgentItAlertsOnNewLedEntriesOnceAndOnThermalShutdownsFromTheThreshold()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.BiosLogAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<BiosLogAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BiosLogAlerter started", log);
            var client = ClientAppId.New();
            List<IMessage> Run(IMessage alert, IAlertParameters parameters, Type type, params SampleData[] samples) =>
                alerter.RunAlert(((IMetadataProvider<AlertDatatypeMetadata>)alert).Metadata.DatatypeId, ItemId.All, new() { [client] = parameters },
                        new() { [type] = samples }, CancellationToken.None)[client]
                    .Select(a => alert.Descriptor.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();

            var leds = new[] { Led(2, RetrievalOptions.Updated), Led(3, RetrievalOptions.LastNDays), Led(5, RetrievalOptions.Updated) };
            Assert.Equal(["Led2", "Led5"], Run(new BiosLedBiosLogAlert(), new BiosLedBiosLogAlertParameters(), typeof(BiosLedBiosLog), leds)
                .Select(a => ((BiosLedBiosLogAlert)a).BiosLedBiosLogPeriodicData.Attributes.Name).Order());
            // Both were logged before the last check.
            Assert.Empty(Run(new BiosLedBiosLogAlert(), new BiosLedBiosLogAlertParameters(), typeof(BiosLedBiosLog), leds));

            var powers = new[] { Power(PowerEventCode.ForceThermal), Power(PowerEventCode.PowerButton), Power(PowerEventCode.ThermalTrip) };
            var shutdowns = (HighForcedShutDownAlert)Assert.Single(Run(new HighForcedShutDownAlert(), new HighForcedShutDownAlertParameters(2), typeof(PowerBiosLog), powers));
            Assert.Equal(2u, shutdowns.AlertThresholdForcedShutdown);
            Assert.Equal([PowerEventCode.ForceThermal, PowerEventCode.ThermalTrip], shutdowns.ForceShutdownEvent.Select(e => e.EventCode));
            Assert.Empty(Run(new HighForcedShutDownAlert(), new HighForcedShutDownAlertParameters(3), typeof(PowerBiosLog), powers));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(new HighForcedShutDownAlert(), new HighForcedShutDownAlertParameters(3), typeof(PowerBiosLog)));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }

    [Fact]
    public void AnLedEntryLoggedAfterItsSampleWasCollectedButBeforeTheAlertRunIsAlertedByTheNextRun()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, _) = AgentRunner.Run(["Torritix.TechHub.Plugins.BiosLogAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<BiosLogAlerter>();
            var client = ClientAppId.New();
            SampleData Led(string name, DateTimeOffset logged, DateTimeOffset collected) =>
                new(new CollectionDatatypeItem<BiosLedBiosLog>(new BiosLedBiosLog
                {
                    Attributes = new BiosLogAttributes { Name = name, Timestamp = Timestamp.FromDateTimeOffset(logged) },
                }, new ItemId(name), collected), RetrievalOptions.Updated);
            List<string> Run(SampleData sample) =>
                alerter.RunAlert(new BiosLedBiosLogAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new BiosLedBiosLogAlertParameters() },
                        new() { [typeof(BiosLedBiosLog)] = [sample] }, CancellationToken.None)[client]
                    .Select(a => BiosLedBiosLogAlert.Parser.ParseFrom(a.Item2.SerializedBlob).BiosLedBiosLogPeriodicData.Attributes.Name).ToList();

            var now = DateTimeOffset.UtcNow;
            Assert.Equal(["First"], Run(Led("First", now.AddMinutes(-20), now.AddMinutes(-10))));
            // Logged after the first sample was collected and before its alert run, so only the next sample holds it.
            Assert.Equal(["Second"], Run(Led("Second", now.AddMinutes(-5), now)));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
