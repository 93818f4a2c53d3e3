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
/// 135: the fan alerter, loaded beside the TechHub service's alert manager. It alerts on each desktop fan whose
/// analysis found it at zero RPM for the whole window.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class FanAlerterTests
{
    private static SampleData Sample(string name, float? zeroPercentage) =>
        new(new AnalysisDatatypeItem<FanAnalysis>(new FanAnalysis
        {
            Name = name,
            Type = FanSensorType.CpuFan,
            DesktopFanRpm = zeroPercentage is null ? null : new DesktopFanRpmDistribution { Rpm0Percentage = zeroPercentage },
        }, new ItemId($"Fan_{name}"), DateTimeOffset.UtcNow), RetrievalOptions.LastSampleLastNDays);

    [Fact]
    public void LoadedByItsAgentItAlertsOnlyOnDesktopFansStoppedForTheWholeAnalysis()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.FanAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<FanAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.FanAlerter started", log);
            var alertId = new DesktopFanFailureAlert().Metadata.DatatypeId;
            var client = ClientAppId.New();
            List<(string, ItemId)> Run(Dictionary<Type, IEnumerable<SampleData>> dependencies) =>
                alerter.RunAlert(alertId, ItemId.All, new() { [client] = new DesktopFanFailureAlertParameters() }, dependencies, CancellationToken.None)[client]
                    .Select(a => (DesktopFanFailureAlert.Parser.ParseFrom(a.Item2.SerializedBlob).Name, a.Item2.ItemId)).ToList();

            Assert.Equal([("Cpu", new ItemId("Fan_Cpu"))],
                Run(new() { [typeof(FanAnalysis)] = [Sample("Cpu", 100f), Sample("System", 99.9f), Sample("Laptop", null)] }));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
