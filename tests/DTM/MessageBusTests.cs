using System.Runtime.CompilerServices;
using Torritix.DTM.Messaging;
using Torritix.DTM.Messaging.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.Tests.DataManager;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.DTM;

/// <summary>
/// 180 with 178 and 179: the message bus plugin of the data manager sub-agent hands each published message to the
/// subscriptions of its type (or a base type) whose JsonLogic filter it passes, and keeps them through its data manager.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MessageBusTests
{
    private static readonly ClientAppId Client = ClientAppId.New();

    [Fact]
    public void SubAgentCreatesTheBusWhoseDataManagerStopsOffWindowsAtItsRegistryKey()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);

        // The bus keeps its subscriptions through a BaseDataManager, which names its registry key as it is built.
        Assert.Contains("Plugin Message Bus (Torritix.DTM.Messaging.MessageBusServicePlugin) failed to construct: System.NotSupportedException", subAgent.Log);
        Assert.Contains("at Torritix.TechHub.Sdk.Common.Utilities.BaseClasses.BaseDataManager.get_SubAgentKey()", subAgent.Log);
    }

    [Fact]
    public async Task AMessageReachesTheSubscriptionsOfItsTypesWhoseFilterItPasses()
    {
        using var process = new ProcessAgent();
        var bus = new MessageBus(new MessageBusService(process.Agent.CreateLogger("MessageBus", typeof(MessageBusService)), new MemoryDataManager(), null));
        var high = await bus.SubscribeAsync<Reading>(Client, """{">=":[{"var":"Level"},3]}""", null, null);
        await bus.SubscribeAsync<object>(Client, null, null, null);
        await bus.SubscribeAsync<string>(Client, null, null, null);

        await bus.PublishAsync(new Reading(1));
        await bus.PublishAsync(new Reading(5));

        Assert.Equal([5], await LevelsAsync(bus.ConsumeAsync<Reading>(Client, """{">=":[{"var":"Level"},3]}""", null, null, false)));
        Assert.Equal([1, 5], await LevelsAsync(bus.ConsumeAsync<object>(Client, null, null, null, false)));
        Assert.Empty(await LevelsAsync(bus.ConsumeAsync<string>(Client, null, null, null, false)));
        // Consumed messages leave their subscription.
        Assert.Empty(await LevelsAsync(bus.ConsumeAsync<Reading>(Client, high.FilterExpressionJson, null, null, false)));
    }

    [Fact]
    public async Task AMessageRequeuedBeforeAnyPublishIsConsumedAgain()
    {
        using var process = new ProcessAgent();
        var bus = new MessageBus(new MessageBusService(process.Agent.CreateLogger("MessageBus", typeof(MessageBusService)), new MemoryDataManager(), null));
        var subscription = await bus.SubscribeAsync<Reading>(Client, null, null, null);
        Assert.Empty(await LevelsAsync(bus.ConsumeAsync<Reading>(Client, null, null, null, false)));

        await bus.RequeueMessageAsync(subscription.Id, new MessageContext(Guid.NewGuid(), new Reading(2), DateTimeOffset.Now, null), CancellationToken.None);

        Assert.Equal([2], await LevelsAsync(bus.ConsumeAsync<Reading>(Client, null, null, null, false)));
    }

    [Fact]
    public async Task ThePluginReleasesTheTokenSourceItLinksForACallWhenTheCallEnds()
    {
        var bus = new TokenBus();
        using var plugin = new MessageBusServicePlugin(bus);

        await plugin.PublishAsync(new Reading(1));

        // A linked source left undisposed stays registered on the plugin's own source, one more for every call.
        Assert.Throws<ObjectDisposedException>(() => bus.Token.WaitHandle);
    }

    [Fact]
    public async Task AStoredMessageThatTheFileStoreCannotHandOverForNowStaysInItsSubscription()
    {
        using var process = new ProcessAgent();
        var dataManager = new MemoryDataManager();
        var bus = new MessageBus(new MessageBusService(process.Agent.CreateLogger("MessageBus", typeof(MessageBusService)), dataManager, new BusyFileStore()));
        var subscription = await bus.SubscribeAsync<Reading>(Client, null, null, null);
        await bus.PublishAsync(new Reading(1));
        // A message kept from an earlier run: its body waits in the secure file store, under the message's id.
        var stored = Guid.NewGuid();
        await dataManager.AddMessageAsync([subscription], new MessageContext(stored, null, DateTimeOffset.Now, stored.ToString()));

        await Assert.ThrowsAsync<IOException>(() => LevelsAsync(bus.ConsumeAsync<Reading>(Client, null, null, null, false)));

        var kept = new List<Guid>();
        await foreach (var message in dataManager.GetSubscriptionMessagesAsync(subscription))
        {
            kept.Add(message.Id);
        }

        Assert.Contains(stored, kept);
    }

    private static async Task<List<int>> LevelsAsync<T>(IAsyncEnumerable<IReadOnlyList<MessageContext<T>>> batches)
    {
        var levels = new List<int>();
        await foreach (var batch in batches)
        {
            levels.AddRange(batch.Select(message => ((Reading)(object)message.Data).Level));
        }

        return levels;
    }

    public record Reading(int Level);

    /// <summary>
    /// A bus that keeps the token of the last publish.
    /// </summary>
    private sealed class TokenBus : IMessageBusService
    {
        public CancellationToken Token { get; private set; }

        public Task PublishAsync(object message, CancellationToken cancellationToken = default)
        {
            Token = cancellationToken;
            return Task.CompletedTask;
        }

        public Task<MessageSubscription> SubscribeAsync(ClientAppId clientId, Type messageType, string filterExpressionJson, string requestId, string userState, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public IAsyncEnumerable<IReadOnlyList<MessageContext>> ConsumeAsync(ClientAppId clientId, Type messageType, string filterExpressionJson, string requestId, string userState, bool isLive, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsAsync(ClientAppId clientId, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public Task UnsubscribeAsync(IEnumerable<Guid> subscriptionIds, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public Task RequeueMessageAsync(Guid subscriptionId, MessageContext message, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    }

    /// <summary>
    /// A secure file store whose files are in use elsewhere, so it can't hand one over for now.
    /// </summary>
    private sealed class BusyFileStore : ISecureFileStorePlugin
    {
        public event EventHandler<InitializationStateEventArgs> InitializationStateNotification { add { } remove { } }

        public ValueTask<InitializationState> GetCurrentInitializationStateAsync() => ValueTask.FromResult(InitializationState.Initialized);

        public Task<(string fileName, string content)> RetrieveFileAsync(SecureFileId fileId, ClientAppId appId, CancellationToken ct) =>
            throw new IOException("The process cannot access the file because it is being used by another process.");

        public Task StoreFileAsync(SecureFileId fileId, string path, TimeSpan retention, CancellationToken ct) => throw new NotSupportedException();

        public Task RemoveFileAsync(SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();

        public Task<bool> FileExistsAsync(SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();
    }

    /// <summary>
    /// The bus's persistence, in memory: the subscriptions and the messages waiting in each.
    /// </summary>
    private sealed class MemoryDataManager : IMessageBusDataManager
    {
        private readonly List<MessageSubscription> _subscriptions = [];
        private readonly Dictionary<Guid, List<MessageContext>> _messages = [];

        public Task AddSubscriptionAsync(MessageSubscription subscription, CancellationToken cancellationToken = default)
        {
            _subscriptions.Add(subscription);
            _messages[subscription.Id] = [];
            return Task.CompletedTask;
        }

        public Task RemoveSubscriptionsByIdAsync(IEnumerable<Guid> ids, CancellationToken cancellationToken = default)
        {
            _subscriptions.RemoveAll(s => ids.Contains(s.Id));
            return Task.CompletedTask;
        }

        public Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsByTypesAsync(IEnumerable<Type> messageTypes, CancellationToken cancellationToken = default) =>
            Task.FromResult<IReadOnlyList<MessageSubscription>>(_subscriptions.Where(s => messageTypes.Contains(s.MessageType)).ToList());

        public Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsByClientAppIdAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default) =>
            Task.FromResult<IReadOnlyList<MessageSubscription>>(_subscriptions.Where(s => s.ClientAppId == clientAppId).ToList());

        public Task AddMessageAsync(IEnumerable<MessageSubscription> subscriptions, MessageContext messageContext, CancellationToken cancellationToken = default)
        {
            foreach (var subscription in subscriptions)
            {
                _messages[subscription.Id].Add(messageContext);
            }

            return Task.CompletedTask;
        }

        public async IAsyncEnumerable<MessageContext> GetSubscriptionMessagesAsync(MessageSubscription subscription, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            foreach (var message in _messages[subscription.Id].ToList())
            {
                await Task.Yield();
                yield return message;
            }
        }

        public Task RemoveMessageFromSubscriptionAsync(Guid subscriptionId, MessageContext messageContext, CancellationToken cancellationToken = default)
        {
            _messages[subscriptionId].Remove(messageContext);
            return Task.CompletedTask;
        }
    }
}
