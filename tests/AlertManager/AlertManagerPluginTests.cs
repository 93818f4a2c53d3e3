using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.AlertManager;

/// <summary>
/// 020 as the TechHub service loads it: its agent constructs and starts the Alert Manager beside the Analysis Manager.
/// Its requests wait for its initialization, which needs the Analysis Manager and the analytics data manager's
/// streaming support; off Windows the analytics data manager fails to construct (BaseDataManager reads its registry
/// key), so the Analysis Manager, which requires it, is not created either, and a request waits until cancelled.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AlertManagerPluginTests
{
    [Fact]
    public async Task StartsInItsAgentAndHoldsRequestsUntilItsAnalyticsPluginsCome()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Analytics.AlertManager.dll", "Torritix.TechHub.Analytics.AnalysisManager.dll"], current: true);
        try
        {
            Assert.Contains("Plugin Torritix.TechHub.Analytics.AlertManager.AlertManager started", log);
            Assert.Contains("Plugin Analysis Manager Plugin not created", log);
            var manager = agent.PluginManager.FindPluginByType<IAlertManager>();
            Assert.Equal(InitializationState.NotInitialized, await ((IInitializationNotificationSupport)manager).GetCurrentInitializationStateAsync());

            var request = new CustomAlertRequestData(ClientAppId.New(), new SystemModelChangeAlert().Metadata.DatatypeId, ItemId.All,
                new SystemModelChangeAlertParameters(), TimeSpan.FromMinutes(1));
            using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(500));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => manager.RegisterCustomAlertRequestAsync(request, cts.Token));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
