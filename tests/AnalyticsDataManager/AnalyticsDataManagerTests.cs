using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using DataManagerPlugin = Torritix.TechHub.Analytics.DataManager.AnalyticsDataManager;

namespace Torritix.Tests.AnalyticsDataManagerPlugin;

/// <summary>
/// 022 as the TechHub service loads it, beside the analysis manager (093) and the analytics client request handler
/// (021) that require it: off Windows its base (BaseDataManager) reads the registry key of its product in its
/// constructor, so it fails to construct, and the two plugins that require it are not created.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AnalyticsDataManagerTests
{
    [Fact]
    public void ServiceAgentTriesToConstructItAndCreatesNoneOfThePluginsThatRequireIt()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run([
            "Torritix.TechHub.Analytics.DataManager.dll", "Torritix.TechHub.Analytics.AnalysisManager.dll",
            "Torritix.TechHub.Analytics.ClientRequestHandler.dll"], adhoc: true, current: true);
        try
        {
            Assert.Contains("Plugin Analytics Data Manager Plugin (Torritix.TechHub.Analytics.DataManager.AnalyticsDataManager) failed to construct: System.NotSupportedException", log);
            Assert.Contains("BaseDataManager.get_SubAgentKey()", log);
            Assert.Contains("Plugin Analysis Manager Plugin not created: the plugin {7655467a-8988-4e0b-879a-db79ca2d6c4a} that it requires is not loaded", log);
            Assert.Contains("Plugin Analytics Client Request Handler Plugin not created: the plugin {7655467a-8988-4e0b-879a-db79ca2d6c4a} that it requires is not loaded", log);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }

    [Fact]
    public void StreamsTheSavedAnalysisOfAnItemButNotItsAlertActions()
    {
        var item = new ItemId("item-1");
        var daily = new AnalysisDatatypeItem { ItemId = item, AnalysisType = AnalysisType.Daily };
        var action = new AnalysisDatatypeItem { ItemId = item, AnalysisType = AnalysisType.AlertAction };
        var client = new[] { ClientAppId.New() };

        var (itemId, items) = DataManagerPlugin.ToIdDataPair(item,
            [new ItemAndAppIds<IAnalysisDatatypeItem>(daily, client), new ItemAndAppIds<IAnalysisDatatypeItem>(action, client)]);

        Assert.Equal(item, itemId);
        Assert.Same(daily, Assert.Single(items));
    }
}
