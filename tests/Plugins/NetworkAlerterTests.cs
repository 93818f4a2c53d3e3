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
/// 109: the network alerter, loaded beside the TechHub service's alert manager. It raises an alert for each change of
/// an adapter's MAC address (LAN, WLAN) or of a modem's model (WWAN) between its consecutive samples.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class NetworkAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnEachChangeBetweenAnAdaptersConsecutiveSamples()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.NetworkAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<NetworkAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.NetworkAlerter started", log);
            var client = ClientAppId.New();
            var now = DateTimeOffset.UtcNow;
            SampleData Lan(string item, int minute, string mac) =>
                new(new CollectionDatatypeItem<LANStaticData>(new LANStaticData { MACAddress = mac }, new ItemId(item), now.AddMinutes(minute)), RetrievalOptions.LastNSamples);

            // Out of order as given; per adapter by time A, B, A: two changes. The other adapter kept its address.
            var alerts = alerter.RunAlert(new LanMacChangeAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new LanMacChangeAlertParameters() },
                    new() { [typeof(LANStaticData)] = [Lan("Lan_1", 2, "BB"), Lan("Lan_1", 1, "AA"), Lan("Lan_1", 3, "AA"), Lan("Lan_2", 1, "CC"), Lan("Lan_2", 2, "CC")] },
                    CancellationToken.None)[client]
                .Select(a => (a.Item2.ItemId, LanMacChangeAlert.Parser.ParseFrom(a.Item2.SerializedBlob))).ToList();
            Assert.Equal([(new ItemId("Lan_1"), "AA", "BB"), (new ItemId("Lan_1"), "BB", "AA")],
                alerts.Select(a => (a.ItemId, a.Item2.PreviousMacAddress, a.Item2.CurrentMacAddress)));

            var modem = alerter.RunAlert(new WwanDeviceChangeAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new WwanDeviceChangeAlertParameters() },
                    new() { [typeof(WWANData)] = [
                        new(new CollectionDatatypeItem<WWANData>(new WWANData { Model = "M1" }, new ItemId("Wwan_0"), now), RetrievalOptions.LastNSamples),
                        new(new CollectionDatatypeItem<WWANData>(new WWANData { Model = "M2" }, new ItemId("Wwan_0"), now.AddMinutes(1)), RetrievalOptions.LastNSamples)] },
                    CancellationToken.None)[client]
                .Select(a => WwanDeviceChangeAlert.Parser.ParseFrom(a.Item2.SerializedBlob)).Single();
            Assert.Equal(("M1", "M2"), (modem.PreviousModel, modem.CurrentModel));

            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => alerter.RunAlert(new WlanMacChangeAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new WlanMacChangeAlertParameters() },
                new() { [typeof(WLANStaticData)] = [] }, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
