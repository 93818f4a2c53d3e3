using Newtonsoft.Json;

namespace Torritix.DTM.Messaging;

/// <summary>
/// Represents the context of a message.
/// </summary>
public class MessageContext
{
    /// <summary>
    /// Gets the unique identifier for the message.
    /// </summary>
    public Guid Id { get; }

    /// <summary>
    /// Gets or sets the data associated with the message.
    /// </summary>
    public object Data { get; set; }

    /// <summary>
    /// Gets the timestamp when the message was created.
    /// </summary>
    public DateTimeOffset Timestamp { get; }

    /// <summary>
    /// Gets or sets the secure file identifier associated with the message, if any.
    /// </summary>
    public string? SecureFileId { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageContext"/> class.
    /// </summary>
    /// <param name="data">The data associated with the message.</param>
    protected MessageContext(object data)
        : this(Guid.NewGuid(), data, DateTimeOffset.Now, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageContext"/> class with the specified parameters.
    /// </summary>
    /// <param name="id">The unique identifier for the message.</param>
    /// <param name="data">The data associated with the message.</param>
    /// <param name="timestamp">The timestamp when the message was created.</param>
    /// <param name="secureFileId">The secure file identifier associated with the message.</param>
    [JsonConstructor]
    public MessageContext(Guid id, object data, DateTimeOffset timestamp, string? secureFileId)
    {
        // No value is checked here, so Json.NET deserialization and CloneAs can recreate a message
        // with its original Id and Timestamp.
        Id = id;
        Data = data;
        Timestamp = timestamp;
        SecureFileId = secureFileId;
    }

    /// <summary>
    /// Creates a new instance of <see cref="MessageContext"/> with the specified data.
    /// </summary>
    /// <param name="data">The data to include in the message.</param>
    /// <returns>A new instance of <see cref="MessageContext"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="data"/> is <see langword="null"/>.</exception>
    /// <exception cref="InvalidOperationException">Thrown when the instance cannot be created.</exception>
    public static MessageContext Create(object data)
    {
        ArgumentNullException.ThrowIfNull(data);

        // The runtime type is used, so data typed as object or as a base class still yields a
        // MessageContext of its concrete type.
        Type messageType = data.GetType();

        // Activator passes data as the single constructor argument. If MessageContext<T> has no
        // matching constructor, Activator throws MissingMethodException instead of reaching the
        // throw below.
        if (Activator.CreateInstance(typeof(MessageContext<>).MakeGenericType(messageType), [data]) is MessageContext result)
        {
            return result;
        }

        throw new InvalidOperationException("Failed to create bus message.");
    }

    /// <summary>
    /// Clones the specified <see cref="MessageContext"/> into a typed <see cref="MessageContext{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of the cloned message context data.</typeparam>
    /// <param name="message">The message context to clone.</param>
    /// <returns>A cloned instance of a <see cref="MessageContext{T}"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="message"/> is <see langword="null"/>.</exception>
    /// <exception cref="InvalidOperationException">Thrown when no suitable constructor is found or the instance cannot be created.</exception>
    public static MessageContext<T> CloneAs<T>(MessageContext message)
    {
        ArgumentNullException.ThrowIfNull(message);

        // The constructor is looked up by exact signature with non-public ones included, so the
        // typed constructor may stay protected. The string parameter also matches string?, because
        // nullability is not a runtime type.
        var constructorInfo = typeof(MessageContext<>).MakeGenericType(typeof(T))
            .GetConstructor(
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null,
                [typeof(Guid), typeof(object), typeof(DateTimeOffset), typeof(string)],
                null);

        if (constructorInfo == null)
        {
            throw new InvalidOperationException("No suitable constructor found for the specified type.");
        }

        // Id and Timestamp are carried over, so the clone stands for the same message, and Data is
        // passed on without conversion. Invoke wraps any constructor exception in
        // TargetInvocationException.
        if (constructorInfo.Invoke(new object[] { message.Id, message.Data, message.Timestamp, message.SecureFileId }) is MessageContext<T> result)
        {
            return result;
        }

        throw new InvalidOperationException("Failed to create bus message.");
    }
}
