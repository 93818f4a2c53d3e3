using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Messaging;

/// <summary>
/// Manages message bus API data persistence.
/// </summary>
public interface IMessageBusDataManager
{
    /// <summary>
    /// Add a subscription to the data manager
    /// </summary>
    /// <param name="subscription">The subscription to persist.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    /// <returns><see cref="Task"/></returns>
    Task AddSubscriptionAsync(MessageSubscription subscription, CancellationToken cancellationToken = default);

    /// <summary>
    /// Remove a set of subscriptions from the data manager by id
    /// </summary>
    /// <param name="ids">The ids of subscriptions to remove.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    /// <returns><see cref="Task"/></returns>
    Task RemoveSubscriptionsByIdAsync(IEnumerable<Guid> ids, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets subscriptions matching a set of message types.
    /// </summary>
    /// <param name="messageTypes">The message types against which to match subscriptions.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsByTypesAsync(IEnumerable<Type> messageTypes, CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Gets subscriptions for a specified client id.
    /// </summary>
    /// <param name="clientAppId">The client id for which to get subscriptions.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    /// <returns><see cref="IReadOnlyList{MessageSubscription}"/></returns>
    Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsByClientAppIdAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Adds a message to a set of subscriptions
    /// </summary>
    /// <param name="subscriptions">The <see cref="MessageSubscription"/>s to add the message to.</param>
    /// <param name="messageContext">The <see cref="MessageContext"/> to add to the subscriptions.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    Task AddMessageAsync(IEnumerable<MessageSubscription> subscriptions, MessageContext messageContext, CancellationToken cancellationToken = default);

    /// <summary>
    /// Get messages for a specified <see cref="MessageSubscription"/>
    /// </summary>
    /// <param name="subscription">The <see cref="MessageSubscription"/> for which to get messages.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    /// <returns><see cref="IAsyncEnumerable{MessageContext}"/></returns>
    IAsyncEnumerable<MessageContext> GetSubscriptionMessagesAsync(MessageSubscription subscription, CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Removes a <see cref="MessageContext"/> from a <see cref="MessageSubscription"/>
    /// </summary>
    /// <param name="subscriptionId">The id of the <see cref="MessageSubscription"/> from which to remove the message.</param>
    /// <param name="messageContext">The <see cref="MessageContext"/> to remove.</param>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/> for this operation.</param>
    Task RemoveMessageFromSubscriptionAsync(Guid subscriptionId, MessageContext messageContext, CancellationToken cancellationToken = default);
}
