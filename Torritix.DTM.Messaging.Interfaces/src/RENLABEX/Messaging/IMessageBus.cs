using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Messaging.Interfaces;

/// <summary>
/// Represents a message bus interface extending the base message bus service.
/// </summary>
public interface IMessageBus : IMessageBusService
{
    /// <summary>
    /// Asynchronously consumes messages on the bus for the specified client and filter, allowing processing of message batches.
    /// </summary>
    /// <typeparam name="TMessage">The message type.</typeparam>
    /// <param name="clientId">The client identifier.</param>
    /// <param name="filterExpressionJson">An optional filter expression in JSON format to filter messages.</param>
    /// <param name="requestId">Correlation identifier for the request. If empty, no request will be waited upon to complete unless <paramref name="isLive"/> is set to <see langword="true"/>.</param>
    /// <param name="userState">Optional state object to identify the operation. Use the <see cref="Guid"/> type for optimal performance.</param>
    /// <param name="isLive">Indicates whether daemon should be notified of the update request. Set this to <see langword="true"/> if <paramref name="requestId"/> is not empty.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>An asynchronous sequence of typed message batches.</returns>
    /// <exception cref="OperationCanceledException" />
    IAsyncEnumerable<IReadOnlyList<MessageContext<TMessage>>> ConsumeAsync<TMessage>(ClientAppId clientId, string filterExpressionJson, string requestId, string userState, bool isLive, CancellationToken cancellationToken = default);

    /// <summary>
    /// Asynchronously subscribes to messages of the specified type and filter for a client, registering interest with the message bus.
    /// </summary>
    /// <typeparam name="TMessage">The type of message to subscribe to.</typeparam>
    /// <param name="clientId">The unique identifier of the client subscribing to the message bus.</param>
    /// <param name="filterExpressionJson">The filter expression associated with the subscription.</param>
    /// <param name="requestId">The identifier of the request that triggered the subscription, or <see langword="null"/> if not applicable.</param>
    /// <param name="userState">Optional user-defined state that can be carried by the subscription.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A <see cref="MessageSubscription"/> instance representing the created subscription.</returns>
    /// <exception cref="OperationCanceledException">Thrown if the operation was cancelled via the <paramref name="cancellationToken"/>.</exception>
    Task<MessageSubscription> SubscribeAsync<TMessage>(ClientAppId clientId, string filterExpressionJson, string requestId, string userState, CancellationToken cancellationToken = default);
}
