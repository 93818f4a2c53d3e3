using System.Collections.Concurrent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Metadata;
using IDataManager = Torritix.TechHub.Instrumentation.IDataManager;

namespace Torritix.Tests.CollectionManager;

/// <summary>
/// An instrumentation data manager held in memory, for the collection manager's tests: the instrumentation data
/// manager of the tree keeps its tables in the data store, which fails to start here on the Windows ACLs. It
/// keeps the datatype states, the stored requests and the saved collections; what the collection manager does
/// not call throws.
/// </summary>
[Plugin("{5F1E0C2A-0000-4000-8000-0000000000A2}", "Test instrumentation data manager")]
public class TestInstrumentationDataManager : IAgentPlugin, IDataManager
{
    private readonly ConcurrentDictionary<DatatypeId, DatatypeState> _states = new();
    private long _rowId;

    public ConcurrentQueue<(DatatypeId DatatypeId, ICollectionDatatypeItem Item, CollectionReason Reason)> Saved { get; } = new();

    public ConcurrentDictionary<CollectionRequestId, CollectionRequestData> Requests { get; } = new();

    public AgentPluginInfo GetAgentPluginInfo() => new() { PluginName = nameof(TestInstrumentationDataManager), PluginEnabled = true };

    public void OnStartPlugin()
    {
    }

    public void OnStopPlugin()
    {
    }

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public ValueTask<InitializationState> GetCurrentInitializationStateAsync() => ValueTask.FromResult(InitializationState.Initialized);

    public ValueTask<TimeSpan> GetRetentionDurationAsync() => ValueTask.FromResult(TimeSpan.FromDays(30));

    public Task<DatatypeState> LoadDatatypeStateAsync(DatatypeId datatypeId, CancellationToken cancellationToken) =>
        Task.FromResult(_states.TryGetValue(datatypeId, out var state) ? state : default);

    public Task SaveIfNotFoundDatatypeStateAsync(DatatypeId datatypeId, string name, Version version, DatatypeState datatypeState, CancellationToken cancellationToken)
    {
        _states.TryAdd(datatypeId, datatypeState);
        return Task.CompletedTask;
    }

    public Task<bool> UpdateDatatypeStateAsync(DatatypeId datatypeId, DatatypeState datatypeState, CancellationToken cancellationToken)
    {
        _states[datatypeId] = datatypeState;
        return Task.FromResult(true);
    }

    public Task<List<IConfigurationProfile>> LoadConfigurationProfilesAsync(CancellationToken cancellationToken) => Task.FromResult(new List<IConfigurationProfile>());

    public ValueTask<SmiAction> GetSmiActionAsync(string modelName, string biosVersion, CancellationToken ct) => ValueTask.FromResult(SmiAction.None);

    public async IAsyncEnumerable<CollectionRequestData> LoadCollectionRequestsAsync([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await Task.CompletedTask;
        foreach (var request in Requests.Values)
        {
            yield return request;
        }
    }

    public Task SaveCollectionRequestAsync(CollectionRequestData request, CancellationToken cancellationToken)
    {
        Requests[request.RequestId] = request;
        return Task.CompletedTask;
    }

    public Task RemoveCollectionRequestsAsync(DatatypeId datatypeId, ClientAppId ClientAppId, ItemId itemId, CancellationToken cancellationToken)
    {
        foreach (var request in Requests.Values.Where(r => r.DatatypeId == datatypeId && r.ClientAppId == ClientAppId && (itemId.IsAll || r.ItemId == itemId)))
        {
            Requests.TryRemove(request.RequestId, out _);
        }

        return Task.CompletedTask;
    }

    public Task<IEnumerable<long>> SaveCollectionDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> items, CollectionReason reason, CancellationToken cancellationToken)
    {
        var rowIds = new List<long>();
        foreach (var item in items)
        {
            Saved.Enqueue((datatypeId, item.Item, reason));
            rowIds.Add(Interlocked.Increment(ref _rowId));
        }

        return Task.FromResult<IEnumerable<long>>(rowIds);
    }

    public Task UpdateCollectionWithClientAppIdAsync(IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> items, CancellationToken ct) => throw new NotSupportedException();

    public Task UpdateCollectionWithClientAppIdAsync(IEnumerable<(long rowId, IEnumerable<ClientAppId> clientAppIds)> items, CancellationToken ct) => throw new NotSupportedException();

    public IAsyncEnumerable<CollectionRequestData> RetrieveCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken) => throw new NotSupportedException();

    public IAsyncEnumerable<ICollectionDatatypeItem?> RetrieveSavedCollectionDataAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken) => throw new NotSupportedException();

    public IAsyncEnumerable<ICollectionDatatypeItem?> RetrieveSavedCollectionDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken ct) => throw new NotSupportedException();

    public IAsyncEnumerable<long> RetrieveCollectionDataIdsAsync(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem> items, CancellationToken ct) => throw new NotSupportedException();

    public IAsyncEnumerable<(long rowId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<IEnumerable<(long rowId, ICollectionDatatypeItem item)>> RetrieveSavedCollectionDataWithIdsInBulkAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken) => throw new NotSupportedException();

    public IAsyncEnumerable<ICollectionDatatypeItem?> RetrievePeriodicCollectionDataAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<List<long>> RetrieveSavedCollectionDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken) => throw new NotSupportedException();

    public IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataAsync(IEnumerable<long> rowIds, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<bool> SaveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<bool> IsClientRegisteredAsync(ClientAppId clientAppId, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<bool> RemoveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken) => throw new NotSupportedException();

    public ValueTask<IEnumerable<(ClientAppId ClientAppId, string ClientAppName)>> GetKnownApplicationsAsync(CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<string> GetClientApplicationNameAsync(ClientAppId clientAppId, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<List<ClientAppId>> GetRegisteredAppsAsync(CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<bool> UpdateConfigurationProfileStateAsync(ProfileId configurationProfileId, ProfileState profileState, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task<ProfileState> GetProfileStateAsync(ProfileId profileId, CancellationToken cancellationToken) => throw new NotSupportedException();
}
