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
/// 162: the modern standby alerter, loaded beside the TechHub service's alert manager. It turns each modern standby
/// analysis of its range into one alert, in time order, but those whose result is unknown or not suspended.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ModernStandbyAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnEachDiagnosedSessionInTimeOrderAndRefusesNoAnalysis()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ModernStandbyAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<ModernStandbyAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ModernStandbyAlerter started", log);
            var start = DateTimeOffset.UtcNow.AddHours(-5);
            SampleData Sample(int hour, MsbAlertType type) =>
                new(new AnalysisDatatypeItem<ModernStandbyAnalysis>(new ModernStandbyAnalysis
                {
                    AlertType = type,
                    MsbData = new ModernStandbyData { StartTime = start.AddHours(hour).ToTimestamp(), StopTime = start.AddHours(hour + 1).ToTimestamp() },
                }, new ItemId($"MsbAnlz-{hour}"), start.AddHours(hour + 1)), RetrievalOptions.LastSampleLastNDays);
            var alertId = new ModernStandbyAlert().Metadata.DatatypeId;
            var client = ClientAppId.New();
            List<(ItemId, ModernStandbyAlert)> Run(params SampleData[] samples) =>
                alerter.RunAlert(alertId, ItemId.All, new() { [client] = new ModernStandbyAlertParameters() },
                        new() { [typeof(ModernStandbyAnalysis)] = samples }, CancellationToken.None)[client]
                    .Select(a => (a.Item2.ItemId, ModernStandbyAlert.Parser.ParseFrom(a.Item2.SerializedBlob))).ToList();

            var alerts = Run(Sample(3, MsbAlertType.PowerDesign), Sample(0, MsbAlertType.Unknown), Sample(1, MsbAlertType.Health), Sample(2, MsbAlertType.NotSuspended));

            Assert.Equal([new ItemId("MsbAnlz-1"), new ItemId("MsbAnlz-3")], alerts.Select(a => a.Item1));
            Assert.Equal([MsbAlertType.Health, MsbAlertType.PowerDesign], alerts.Select(a => a.Item2.MsbDiagnosticResult));
            Assert.Equal(start.AddHours(3).ToTimestamp(), alerts[1].Item2.StartTime);
            Assert.Equal(start.AddHours(4).ToTimestamp(), alerts[1].Item2.StopTime);
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
