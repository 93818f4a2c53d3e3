using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.Tests.DataManager;
using Torritix.Tests.TechHubCommon;
using InstrumentationDm = Torritix.TechHub.Instrumentation.IDataManager;

namespace Torritix.Tests.InstrumentationDataManager;

/// <summary>
/// 029: the instrumentation data manager of the data manager sub-agent keeps the collection requests of the clients
/// and the collected items with the clients that requested them.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class InstrumentationDataManagerTests
{
    private static readonly CancellationToken Ct = CancellationToken.None;
    private static readonly ClientAppId Client = new("{843239f6-a4a7-467b-a1c4-76ec6076cc0f}");

    private static async Task<InstrumentationDm> StartedAsync(DataManagerAgent subAgent)
    {
        var manager = subAgent.Plugin<InstrumentationDm>();
        for (var until = DateTime.UtcNow.AddSeconds(20);
             await manager.GetCurrentInitializationStateAsync() != InitializationState.Initialized && DateTime.UtcNow < until;)
        {
            await Task.Delay(50);
        }

        Assert.Equal(InitializationState.Initialized, await manager.GetCurrentInitializationStateAsync());
        return manager;
    }

    [Fact]
    public async Task SubAgentStartsItAndItKeepsTheRequestsOfAClient()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);
        Assert.Contains("Plugin Instrumentation Data Manager Plugin (Torritix.TechHub.DataManager.InstrumentationDataManager) constructed", subAgent.Log);
        Assert.Contains("Plugin Torritix.TechHub.DataManager.InstrumentationDataManager started", subAgent.Log);
        var manager = await StartedAsync(subAgent);

        var datatypeId = new DatatypeId(Guid.NewGuid().ToString("B"));
        var request = new CollectionRequestData(Client, datatypeId, new ItemId("C:"), TimeSpan.FromMinutes(5), TimeSpan.FromDays(1));
        await manager.SaveCollectionRequestAsync(request, Ct);

        var kept = Assert.Single(await manager.RetrieveCollectionRequestAsync(Client, datatypeId, ItemId.All, Ct).ToListAsync());
        Assert.Equal((request.RequestId, request.ItemId, request.Interval, request.Duration), (kept.RequestId, kept.ItemId, kept.Interval, kept.Duration));
        Assert.Contains(await manager.LoadCollectionRequestsAsync(Ct).ToListAsync(), r => r.RequestId == request.RequestId);

        // Removing it twice: the second finds nothing to remove.
        await manager.RemoveCollectionRequestsAsync(datatypeId, Client, ItemId.All, Ct);
        Assert.Empty(await manager.RetrieveCollectionRequestAsync(Client, datatypeId, ItemId.All, Ct).ToListAsync());
        await Assert.ThrowsAsync<Torritix.TechHub.Sdk.Exceptions.DataManager.NoRecordsDeletedException>(
            () => manager.RemoveCollectionRequestsAsync(datatypeId, Client, ItemId.All, Ct));
    }

    [Fact]
    public async Task ItKeepsCollectedItemsForTheClientsThatRequestedThem()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);
        var manager = await StartedAsync(subAgent);

        var datatypeId = new DatatypeId(Guid.NewGuid().ToString("B"));
        var now = DateTimeOffset.Now;
        var items = Enumerable.Range(1, 2).Select(i => new CollectionDatatypeItem
        {
            ItemId = new ItemId("C:"),
            Timestamp = now.AddSeconds(-i),
            SerializedBlob = [(byte)i],
            CollectionId = CollectionId.New(),
            PluginId = Guid.NewGuid(),
            PluginVersion = new Version(1, 2, 3),
        }).ToList();

        var rowIds = (await manager.SaveCollectionDatatypeAsync(datatypeId,
            items.Select(i => new ItemAndAppIds<ICollectionDatatypeItem>(i, [Client])), CollectionReason.OnDemand, Ct)).ToList();

        // The row ids come back for the items in their order, and the items for the client that requested them.
        Assert.Equal(rowIds, await manager.RetrieveCollectionDataIdsAsync(datatypeId, items, Ct).ToListAsync());
        var kept = await manager.RetrieveSavedCollectionDataForClientAsync(Client, datatypeId, ItemId.All, now.AddMinutes(-1), now.AddMinutes(1), Ct).ToListAsync();
        Assert.Equal(items.Select(i => i.SerializedBlob[0]).Order(), kept.Select(i => i!.SerializedBlob[0]).Order());
        var other = new ClientAppId(Guid.NewGuid().ToString("B"));
        Assert.Empty(await manager.RetrieveSavedCollectionDataForClientAsync(other, datatypeId, ItemId.All, now.AddMinutes(-1), now.AddMinutes(1), Ct).ToListAsync());
    }
}
