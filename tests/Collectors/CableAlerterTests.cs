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

namespace Torritix.Tests.Collectors;

/// <summary>
/// 117: the cable alerter, loaded beside the TechHub service's alert manager. It keeps the cable states of its last run
/// in the agent's persistent store and raises an alert for each cable whose state changed, appeared or disappeared.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CableAlerterTests
{
    private static SampleData Sample(CableName name, CableState state, RetrievalOptions flag = RetrievalOptions.Current) =>
        new(new CollectionDatatypeItem<CableInfo>(new CableInfo { Name = name, CurrentState = state }, new ItemId($"Cable_{name}"), DateTimeOffset.UtcNow), flag);

    [Fact]
    public void LoadedByItsAgentItTakesTheFirstCablesAsBaselineAndThenAlertsOnChangedNewAndGoneCables()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.CableAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<CableAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CableAlerter started", log);
            var alertId = new CableStatusChangeAlert().Metadata.DatatypeId;
            var client = ClientAppId.New();
            List<(CableName, CableState, CableState)> Run(params SampleData[] samples) =>
                alerter.RunAlert(alertId, ItemId.All, new() { [client] = new CableStatusChangeAlertParameters() },
                        new() { [typeof(CableInfo)] = samples }, CancellationToken.None)[client]
                    .Select(a => CableStatusChangeAlert.Parser.ParseFrom(a.Item2.SerializedBlob))
                    .Select(a => (a.Name, a.PreviousState, a.CurrentState)).OrderBy(a => a.Name).ToList();

            Assert.Empty(Run(Sample(CableName.WirelessLan, CableState.Passed), Sample(CableName.Bluetooth, CableState.Failed)));
            Assert.Empty(Run(Sample(CableName.Bluetooth, CableState.Failed), Sample(CableName.WirelessLan, CableState.Passed)));

            // A sample that was not read from collection does not count, so Bluetooth is gone.
            Assert.Equal(
                [(CableName.WirelessLan, CableState.Passed, CableState.Failed), (CableName.Bluetooth, CableState.Failed, CableState.Reserved), (CableName.Sata, CableState.Reserved, CableState.Passed)],
                Run(Sample(CableName.WirelessLan, CableState.Failed), Sample(CableName.Sata, CableState.Passed), Sample(CableName.Bluetooth, CableState.Failed, RetrievalOptions.LastNSamples)));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
