namespace Torritix.DTM.Messaging;

/// <summary>
/// Generic derivative of MessageContext.
/// </summary>
/// <typeparam name="T">Type for wrapped Data property.</typeparam>
public class MessageContext<T> : MessageContext
{
    /// <summary>
    /// Initialize instance with required state.
    /// </summary>
    /// <param name="data">Message data.</param>
    public MessageContext(T data) : base(data)
    {
    }

    /// <summary>
    /// Initialize instance with the specified state.
    /// </summary>
    /// <param name="id">Message identifier.</param>
    /// <param name="data">Message data.</param>
    /// <param name="timestamp">Message creation moment.</param>
    /// <param name="secureFileId">ID of message given to Secure File Transfer Service.</param>
    internal MessageContext(Guid id, object data, DateTimeOffset timestamp, string secureFileId) : base(id, data, timestamp, secureFileId)
    {
    }

    /// <summary>
    /// Data wrapped by this context.
    /// </summary>
    public new T Data => (T) base.Data;
}
