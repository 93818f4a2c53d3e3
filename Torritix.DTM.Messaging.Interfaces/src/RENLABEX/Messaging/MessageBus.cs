/*
 * Implements the bus by handing every untyped call to an injected IMessageBusService. The generic
 * overloads turn TMessage into a Type and go through the untyped methods, so the service only ever
 * sees Type arguments. The typed ConsumeAsync then rewraps each batch it gets back into typed
 * contexts.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Messaging.Interfaces;

/// <summary>
/// Represents a message bus for publishing and consuming messages.
/// </summary>
public class MessageBus : IMessageBus
{
    /// <summary>
    /// This is the only state. The constructor assigns it once, and every forwarding method reads
    /// it.
    /// </summary>
    private readonly IMessageBusService _messageBusService;

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageBus"/> class.
    /// </summary>
    /// <param name="messageBusService">The message bus service used for communication.</param>
    public MessageBus(IMessageBusService messageBusService)
    {
        _messageBusService = messageBusService;
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<IReadOnlyList<MessageContext<TMessage>>> ConsumeAsync<TMessage>(
        ClientAppId clientId,
        string filterExpressionJson,
        string requestId,
        string userState,
        bool isLive,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Thanks to the EnumeratorCancellation attribute, a token passed through WithCancellation
        // reaches the inner stream, so cancelling ends both sequences. ConfigureAwait(false) keeps
        // the continuation from resuming on the caller's synchronization context.
        await foreach (IReadOnlyList<MessageContext> messages in ConsumeAsync(clientId, typeof(TMessage), filterExpressionJson, requestId, userState, isLive, cancellationToken).ConfigureAwait(false))
        {
            // Each batch becomes a new list of the same length. CloneAs passes the same Id,
            // Timestamp, SecureFileId and Data object to the MessageContext<TMessage> constructor,
            // so a batch of three contexts yields three typed ones with unchanged ids.
            yield return messages.Select(x => MessageContext.CloneAs<TMessage>(x)).ToList();
        }
    }

    /// <inheritdoc />
    public IAsyncEnumerable<IReadOnlyList<MessageContext>> ConsumeAsync(ClientAppId clientId, Type messageType, string filterExpressionJson, string requestId, string userState, bool isLive, CancellationToken cancellationToken = default)
    {
        return _messageBusService.ConsumeAsync(clientId, messageType, filterExpressionJson, requestId, userState, isLive, cancellationToken);
    }

    /// <inheritdoc />
    public Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsAsync(ClientAppId clientId, CancellationToken cancellationToken = default)
    {
        return _messageBusService.GetSubscriptionsAsync(clientId, cancellationToken);
    }

    /// <inheritdoc />
    public Task PublishAsync(object message, CancellationToken cancellationToken = default)
    {
        return _messageBusService.PublishAsync(message, cancellationToken);
    }

    /// <inheritdoc />
    public Task RequeueMessageAsync(Guid subscriptionId, MessageContext message, CancellationToken cancellationToken)
    {
        // This overload has no default token, so callers using the class type must pass one. Calls
        // through the interface still get its default.
        return _messageBusService.RequeueMessageAsync(subscriptionId, message, cancellationToken);
    }

    /// <inheritdoc />
    public Task<MessageSubscription> SubscribeAsync<TMessage>(ClientAppId clientId, string filterExpressionJson, string requestId, string userState, CancellationToken cancellationToken = default)
    {
        // The runtime Type of TMessage is what the resulting subscription records as its message
        // type.
        return SubscribeAsync(clientId, typeof(TMessage), filterExpressionJson, requestId, userState, cancellationToken);
    }

    /// <inheritdoc />
    public Task<MessageSubscription> SubscribeAsync(
        ClientAppId clientId,
        Type messageType,
        string filterExpressionJson,
        string requestId,
        string userState,
        CancellationToken cancellationToken = default)
    {
        return _messageBusService.SubscribeAsync(clientId, messageType, filterExpressionJson, requestId, userState, cancellationToken);
    }

    /// <inheritdoc />
    public Task UnsubscribeAsync(IEnumerable<Guid> subscriptionIds, CancellationToken cancellationToken = default)
    {
        return _messageBusService.UnsubscribeAsync(subscriptionIds, cancellationToken);
    }
}
