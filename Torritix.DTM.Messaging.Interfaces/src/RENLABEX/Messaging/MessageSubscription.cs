using Torritix.TechHub.Sdk.Common.Identifiers;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.DTM.Messaging;

/// <summary>
/// Represents a subscription to a message bus, encapsulating details such as client identification, message type, filtering expression, and user state.
/// </summary>
public class MessageSubscription : IEquatable<MessageSubscription>
{
    /// <summary>
    /// Gets the unique identifier for the subscription.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Gets the unique identifier of the client associated with the subscription.
    /// </summary>
    public ClientAppId ClientAppId { get; set; }

    /// <summary>
    /// Gets the <see cref="System.Type"/> of the message that the subscription is interested in.
    /// </summary>
    public Type MessageType { get; set; }

    /// <summary>
    /// Gets the full name of the message type.
    /// </summary>
    public string MessageTypeFullname { get; set; }

    /// <summary>
    /// Gets the JSON representation of the filter expression applied to this subscription, or <see langword="null"/> if no filter is applied.
    /// </summary>
    public string FilterExpressionJson { get; set; }

    /// <summary>
    /// Gets the identifier associated with the request that initiated the subscription, or <see langword="null"/> if not specified.
    /// </summary>
    public string? RequestId { get; set; }

    /// <summary>
    /// Gets the user-defined state or context associated with the subscription, or <see langword="null"/> if not set.
    /// </summary>
    public string? UserState { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageSubscription"/> class.
    /// </summary>
    /// <param name="clientAppId">The unique identifier of the client subscribing to the message bus.</param>
    /// <param name="messageType">The type of message that the client is interested in.</param>
    /// <param name="filterExpressionJson">The filter expression associated with the subscription.</param>
    /// <param name="requestId">The identifier of the request that triggered the subscription, or <see langword="null"/> if not applicable.</param>
    /// <param name="userState">Optional user-defined state that can be carried by the subscription.</param>
    public MessageSubscription(ClientAppId clientAppId, Type messageType, string filterExpressionJson, string? requestId, string? userState)
         : this(clientAppId, messageType, filterExpressionJson, requestId, userState, messageType.FullName)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageSubscription"/> class.
    /// </summary>
    /// <param name="clientAppId">The unique identifier of the client subscribing to the message bus.</param>
    /// <param name="messageType">The type of message that the client is interested in.</param>
    /// <param name="filterExpressionJson">The filter expression associated with the subscription.</param>
    /// <param name="requestId">The identifier of the request that triggered the subscription, or <see langword="null"/> if not applicable.</param>
    /// <param name="userState">Optional user-defined state that can be carried by the subscription.</param>
    /// <param name="messageTypeFullname">The full name of the message type.</param>
    [JsonConstructor]
    public MessageSubscription(ClientAppId clientAppId, Type messageType, string filterExpressionJson, string? requestId, string? userState, string messageTypeFullname)
    {
        ClientAppId = clientAppId;
        MessageType = messageType;
        MessageTypeFullname = messageTypeFullname;
        FilterExpressionJson = filterExpressionJson;
        RequestId = requestId;
        UserState = userState;

        // The Id depends only on client, type name and filter. RequestId and UserState are left
        // out, so subscribing again with a new request yields the same Id. The messageTypeFullname
        // argument is used rather than messageType, and a null filter formats as empty, so it
        // matches an empty filter.
        string uniqueString = $"{clientAppId}-{messageTypeFullname}-{filterExpressionJson}";

        using var sha256Hash = SHA256.Create();

        // SHA-256 over UTF-8 bytes gives the same value in every process, unlike
        // string.GetHashCode, which is randomized per process.
        byte[] sha256Bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(uniqueString));

        // Guid needs exactly 16 bytes, so the remaining 16 of the 32-byte hash are dropped.
        Id = new Guid(sha256Bytes[..16]);
    }

    /// <inheritdoc />
    public bool Equals(MessageSubscription? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // RequestId and UserState are ignored, so subscriptions differing only in them are equal.
        // The filter is compared ordinally, so JSON that differs only in whitespace counts as a
        // different subscription.
        return Id.Equals(other.Id) &&
               ClientAppId.Equals(other.ClientAppId) &&
               MessageType == other.MessageType &&
               string.Equals(FilterExpressionJson, other.FilterExpressionJson, StringComparison.Ordinal);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return Equals(obj as MessageSubscription);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Hashes the same fields Equals compares. Since they are settable, changing one while the
        // instance is in a hash set or used as a dictionary key makes it unfindable.
        return HashCode.Combine(
            Id,
            ClientAppId,
            MessageType,
            FilterExpressionJson);
    }
}
