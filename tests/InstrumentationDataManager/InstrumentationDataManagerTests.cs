using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.Tests.DataManager;
using Torritix.Tests.TechHubCommon;
using InstrumentationDm = Torritix.TechHub.Instrumentation.IDataManager;

namespace Torritix.Tests.InstrumentationDataManager;

/// <summary>
/// 029 in the data manager sub-agent: the instrumentation data manager keeps the clients' collection requests and the
/// collected items in the tables of the data store plugin.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class InstrumentationDataManagerTests
{
    [Fact]
    public async Task SubAgentStartsItAndItsCallersWaitForTheStoreThatFailsOnTheWindowsAcls()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);
        var log = subAgent.Log;
        Assert.Contains("Plugin Instrumentation Data Manager Plugin (Torritix.TechHub.DataManager.InstrumentationDataManager) constructed", log);
        Assert.Contains("Plugin Torritix.TechHub.DataManager.InstrumentationDataManager started", log);

        // Its tables are made in the data store, which fails to start here on the Windows ACLs: the manager stays
        // uninitialized, and a caller that loads the stored requests waits for it.
        var manager = subAgent.Plugin<InstrumentationDm>();
        Assert.NotEqual(InitializationState.Initialized, await manager.GetCurrentInitializationStateAsync());
        using var wait = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(async () => await manager.LoadCollectionRequestsAsync(wait.Token).ToListAsync(wait.Token));
    }
}
