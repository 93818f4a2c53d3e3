using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Messaging.Interfaces;

/// <summary>
/// Represents a message bus service for publishing, subscribing, and consuming messages.
/// </summary>
public interface IMessageBusService
{
    /// <summary>
    /// Asynchronously publishes a message to all subscribers.
    /// </summary>
    /// <param name="message">The message to publish.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous publish operation.</returns>
    /// <exception cref="OperationCanceledException">Thrown if the operation was canceled via the <paramref name="cancellationToken"/>.</exception>
    Task PublishAsync(object message, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously subscribes to messages of the specified type and filter for a client.
    /// </summary>
    /// <param name="clientId">The unique identifier of the client subscribing to the message bus.</param>
    /// <param name="messageType">The type of message to subscribe to.</param>
    /// <param name="filterExpressionJson">The filter expression associated with the subscription.</param>
    /// <param name="requestId">The identifier of the request that initiated the subscription, or <see langword="null"/> if not applicable.</param>
    /// <param name="userState">Optional user-defined state that can be carried by the subscription.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous subscription operation.</returns>
    /// <exception cref="OperationCanceledException">Thrown if the subscription was canceled via the <paramref name="cancellationToken"/>.</exception>
    Task<MessageSubscription> SubscribeAsync(ClientAppId clientId, Type messageType, string filterExpressionJson, string requestId, string userState, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously consumes messages from the message bus for a specific client and message type.
    /// </summary>
    /// <param name="clientId">The unique identifier of the client subscribing to the message bus.</param>
    /// <param name="messageType">The type of message to consume.</param>
    /// <param name="filterExpressionJson">An optional filter expression in JSON format to filter messages.</param>
    /// <param name="requestId">The identifier of the request, or <see langword="null"/> if not specified.</param>
    /// <param name="userState">Optional state object to identify the operation. Use the <see cref="Guid"/> type for optimal performance.</param>
    /// <param name="isLive">Indicates whether daemon should be notified of the update request. Set this to <see langword="true"/> if <paramref name="requestId"/> is not empty.</param>
    /// <param name="cancellationToken">Defines a cancellation token to observe while waiting for a task to consume.</param>
    /// <returns>An asynchronous sequence of message batches.</returns>
    /// <exception cref="OperationCanceledException" />
    IAsyncEnumerable<IReadOnlyList<MessageContext>> ConsumeAsync(ClientAppId clientId, Type messageType, string filterExpressionJson, string requestId, string userState, bool isLive, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously gets the list of message subscriptions for a specified client.
    /// </summary>
    /// <param name="clientId">The unique identifier of the client whose subscriptions are to be retrieved.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a read-only list of <see cref="MessageSubscription"/> objects representing the client's current subscriptions.</returns>
    /// <exception cref="OperationCanceledException">Thrown if the operation was canceled via the <paramref name="cancellationToken"/>.</exception>
    Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsAsync(ClientAppId clientId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously removes subscriptions with the specified identifiers from the message bus.
    /// </summary>
    /// <param name="subscriptionIds">An enumerable collection of subscription identifiers to remove.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous unsubscribe operation.</returns>
    /// <exception cref="OperationCanceledException">Thrown if the operation is canceled via the provided <paramref name="cancellationToken"/>.</exception>
    Task UnsubscribeAsync(IEnumerable<Guid> subscriptionIds, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously requeues a message to the specified subscription, allowing for processing to be retried or rescheduled.
    /// </summary>
    /// <param name="subscriptionId">The unique identifier of the subscription to which the message should be requeued.</param>
    /// <param name="message">The message to be requeued.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that represents the asynchronous requeue operation.</returns>
    /// <exception cref="OperationCanceledException">Thrown if the operation is canceled via the provided <paramref name="cancellationToken"/>.</exception>
    Task RequeueMessageAsync(Guid subscriptionId, MessageContext message, CancellationToken cancellationToken = default);
}
