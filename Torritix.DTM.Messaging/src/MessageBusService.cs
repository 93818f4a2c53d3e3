using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using Torritix.Client.Framework.Common;
using Torritix.DTM.Messaging.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Json.Logic;
using Newtonsoft.Json;

namespace Torritix.DTM.Messaging;

/// <summary>
///     Provides a service for publishing messages to subscriptions and consuming them in batches.
/// </summary>
/// <remarks>
///     Initializes a new instance of the <see cref="MessageBusService" /> class.
/// </remarks>
public class MessageBusService(ILog logger, IMessageBusDataManager dataManager, ISecureFileStorePlugin secureFileStorePlugin) : IMessageBusService, IDisposable
{
    private const int BatchSize = 5;
    private static readonly ClientAppId s_busAppId = new("{70222325-03ff-43b7-b0b0-13cc48de735f}");
    private readonly ConcurrentDictionary<Guid, Channel<MessageContext>> _subscriptionChannels = new();
    private readonly HashSet<MessageSubscription> _subscriptions = [];
    private readonly object _subscriptionsLock = new();
    private readonly ILog _logger = logger;
    private readonly IMessageBusDataManager _dataManager = dataManager;
    private readonly ISecureFileStorePlugin _secureFileStorePlugin = secureFileStorePlugin;
    internal static IEnumerable<Type> GetAllTypeChain(Type type)
    {
        var baseTypes = new List<Type>();
        Type? baseType;

        for (baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
        {
            baseTypes.Add(baseType);
        }

        var interfaces = type.GetInterfaces();

        return baseTypes.Concat(interfaces).Distinct();
    }

    /// <summary>
    ///     Consumes messages from the specified subscription asynchronously.
    /// </summary>
    /// <param name="clientId">The client ID.</param>
    /// <param name="messageType"> The message type. appId + category + messageName. non-nullable.</param>
    /// <param name="filterExpressionJson">The filter expression.</param>
    /// <param name="requestId">The request ID.</param>
    /// <param name="userState">The user-state to include with messages, optional.</param>
    /// <param name="isLive">Whether the consumer is still alive and check for messages afterwards.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>An asynchronous enumerable of message batches.</returns>
    public async IAsyncEnumerable<IReadOnlyList<MessageContext>> ConsumeAsync(ClientAppId clientId, Type messageType, string? filterExpressionJson, string? requestId, string? userState, bool isLive, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var subscription = await SubscribeAsync(clientId, messageType, filterExpressionJson, requestId, userState, cancellationToken).ConfigureAwait(false);

        var subscriptionCreated = !_subscriptionChannels.ContainsKey(subscription.Id);

        var channel = _subscriptionChannels.GetOrAdd(subscription.Id, _ => Channel.CreateUnbounded<MessageContext>(new UnboundedChannelOptions
        {
            SingleReader = true, // Only one consumer at a time per subscription
            AllowSynchronousContinuations = false // Prevent blocking
        }));

        if (subscriptionCreated)
        {
            await foreach (var message in _dataManager.GetSubscriptionMessagesAsync(subscription, cancellationToken).ConfigureAwait(false))
            {
                if (!channel.Writer.TryWrite(message))
                {
                    _logger.Warning($"{nameof(ConsumeAsync)}: Failed to write message when loading channel. ");
                    break;
                }
            }
        }

        var reader = channel.Reader;

        var messageBatch = new List<MessageContext>(BatchSize);
        while (true)
        {

            if (isLive)
            {
                await reader.WaitToReadAsync(cancellationToken).ConfigureAwait(false);
            }

            // Aggregate batch
            while (reader.TryRead(out var message))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (message.Data == null)
                {
                    if (!await LoadDataAsync(message, cancellationToken).ConfigureAwait(false))
                    {
                        _logger.Warning($"{nameof(ConsumeAsync)}: Failed to load message from disk. Discarding.");
                        await _dataManager.RemoveMessageFromSubscriptionAsync(subscription.Id, message, cancellationToken).ConfigureAwait(false);
                        continue;
                    }
                }

                messageBatch.Add(message);

                if (messageBatch.Count >= BatchSize)
                {
                    // Process batch if it's full
                    try
                    {
                        yield return messageBatch;
                    }
                    finally
                    {
                        foreach (var messageInBatch in messageBatch)
                        {
                            await _dataManager.RemoveMessageFromSubscriptionAsync(subscription.Id, messageInBatch, cancellationToken).ConfigureAwait(false);
                        }
                    }
                    messageBatch.Clear();
                }
            }

            if (messageBatch.Count > 0)
            {
                try
                {
                    yield return messageBatch;
                }
                finally
                {
                    foreach (var messageInBatch in messageBatch)
                    {
                        try
                        {
                            await _dataManager.RemoveMessageFromSubscriptionAsync(subscription.Id, messageInBatch, cancellationToken).ConfigureAwait(false);
                        }
                        catch (Exception lockExc)
                        {
                            _logger.Error(lockExc, "Fatal error while removing message from subscription.");
                        }
                    }
                }
                messageBatch.Clear();
            }

            if (!isLive)
            {
                yield break; // Exit the loop if no more events and not live
            }
        }
    }

    /// <summary>
    /// Unsubscribes from the specified subscription asynchronously.
    /// </summary>
    /// <param name="subscriptionIds">The subscription IDs.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public async Task UnsubscribeAsync(IEnumerable<Guid> subscriptionIds, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        await _dataManager.RemoveSubscriptionsByIdAsync(subscriptionIds, cancellationToken).ConfigureAwait(false);

        lock (_subscriptionsLock)
        {
            foreach (var subscription in _subscriptions.Where(x => subscriptionIds.Any(id => id == x.Id)).ToList())
            {
                _subscriptions.Remove(subscription);
            }
        }
    }

    /// <summary>
    /// Retrieves active subscriptions asynchronously.
    /// </summary>
    /// <param name="clientAppId">The client ID, or null for all.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The subscription to the message bus.</returns>
    public async Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        return await _dataManager.GetSubscriptionsByClientAppIdAsync(clientAppId, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Publishes a message to the specified subscription asynchronously.
    /// </summary>
    /// <param name="message">The message to publish.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public async Task PublishAsync(object message, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var serializationSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented
        };
        var json = JsonNode.Parse(JsonConvert.SerializeObject(message, serializationSettings).ToString());

        var messageType = message.GetType();
        var allTypesInDerivationChain = GetAllTypeChain(messageType).Union([messageType]);
        var allMatchingSubscriptions = await GetSubscriptionsAsync(allTypesInDerivationChain.ToArray(), cancellationToken).ConfigureAwait(false);

        var matchedSubscriptions = allMatchingSubscriptions.Where(x =>
        {
            // Filter the messages before adding them to the data manager
            if (string.IsNullOrWhiteSpace(x.FilterExpressionJson))
            {
                return true;
            }

            return JsonLogic.Apply(JsonNode.Parse(x.FilterExpressionJson)!, json!) is JsonValue evaluated && evaluated.TryGetValue<bool>(out var passed) && passed;
        }
        ).ToArray();

        if (!matchedSubscriptions.Any())
        {
            return;
        }

        var envelope = new MessageContext(Guid.NewGuid(), message, DateTimeOffset.Now, null);

        await _dataManager.AddMessageAsync(matchedSubscriptions, envelope, cancellationToken).ConfigureAwait(false);

        var channelsForSubs = _subscriptionChannels.Where(channelEntry => matchedSubscriptions.Any(subscription => subscription.Id == channelEntry.Key));

        if (!channelsForSubs.Any())
        {
            return;
        }

        foreach (var channel in channelsForSubs)
        {
            await channel.Value.Writer.WriteAsync(envelope, cancellationToken);
        }
    }

    /// <summary>
    /// Subscribes to events based on the specified filter expression.
    /// </summary>
    /// <param name="clientId">The ID of the client.</param>
    /// <param name="messageType">The type of message.</param>
    /// <param name="filterExpressionJson">The filter expression.</param>
    /// <param name="requestId">The request ID.</param>
    /// <param name="userState">The user-state to attach to messages, optional.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The subscription event data model.</returns>
    public async Task<MessageSubscription> SubscribeAsync(ClientAppId clientId, Type messageType, string? filterExpressionJson, string? requestId, string? userState, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var subscription = new MessageSubscription(clientId, messageType, filterExpressionJson, requestId, userState);

        bool isCached;
        lock (_subscriptionsLock)
        {
            isCached = _subscriptions.Contains(subscription);
        }

        if (!isCached)
        {
            await _dataManager.AddSubscriptionAsync(subscription, cancellationToken).ConfigureAwait(false);
        }

        return subscription;
    }

    /// <summary>
    /// Re-queues a message to the specified subscription.
    /// </summary>
    /// <param name="subscriptionId">The ID of the subscription to requeue to.</param>
    /// <param name="message">The message to requeue.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Asynchronous task.</returns>
    public async Task RequeueMessageAsync(Guid subscriptionId, MessageContext message, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        MessageSubscription? sub;
        lock (_subscriptionsLock)
        {
            sub = _subscriptions.FirstOrDefault(x => x.Id == subscriptionId);
        }

        if (sub == null && message.Data != null)
        {
            var dataType = message.Data.GetType();
            sub = (await _dataManager.GetSubscriptionsByTypesAsync(GetAllTypeChain(dataType).Union([dataType]), cancellationToken).ConfigureAwait(false)).FirstOrDefault(x => x.Id == subscriptionId);
        }

        if (sub == null)
        {
            throw new InvalidOperationException($"Subscription {subscriptionId} was not found.");
        }

        await _dataManager.AddMessageAsync([sub], message, cancellationToken).ConfigureAwait(false);
        if (_subscriptionChannels.TryGetValue(subscriptionId, out var channel))
        {
            await channel.Writer.WriteAsync(message, cancellationToken).ConfigureAwait(false);
        }
    }

    public void Dispose()
    {
        (_dataManager as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Loads the message via secure store if required.
    /// </summary>
    /// <param name="message">The message to load.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>Whether the data is not null.</returns>
    private async Task<bool> LoadDataAsync(MessageContext message, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        if (message.Data != null)
        {
            return true;
        }

        try
        {
            var filePath = (await _secureFileStorePlugin.RetrieveFileAsync(new SecureFileId(message.SecureFileId), s_busAppId, cancellationToken).ConfigureAwait(false)).Item1;
            var json = await File.ReadAllTextAsync(filePath, cancellationToken).ConfigureAwait(false);
            message.Data = JsonConvert.DeserializeObject(json, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            })!;
            return true;
        }
        catch (Exception ex) when (ex is FileNotFoundException or JsonException)
        {
            // The file is gone or its content can't be read, so the message can never be loaded:
            // fall through to return false below. Any other failure, cancellation included,
            // passes to the caller and the message stays in the subscription.
            _logger.Warning(ex, $"{nameof(LoadDataAsync)}: Failed to load message {message.Id}.");
        }

        return false;
    }

    private async Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsAsync(IEnumerable<Type> messageTypes, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        List<MessageSubscription> cachedSubs;
        lock (_subscriptionsLock)
        {
            cachedSubs = _subscriptions.Where(cached => messageTypes.Any(messageType => messageType == cached.MessageType)).ToList();
        }

        var uncachedMessageTypes = messageTypes.Except(cachedSubs.Select(x => x.MessageType));

        var loadedSubs = await _dataManager.GetSubscriptionsByTypesAsync(uncachedMessageTypes, cancellationToken).ConfigureAwait(false);

        lock (_subscriptionsLock)
        {
            foreach (var sub in loadedSubs)
            {
                _subscriptions.Add(sub);
            }

            return _subscriptions.Where(x => messageTypes.Any(y => y == x.MessageType)).ToList();
        }
    }
}
