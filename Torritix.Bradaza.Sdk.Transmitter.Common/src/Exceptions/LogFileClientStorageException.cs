/*
 * LogFileClientException subtype for storage failures, taking either a message or a code with a
 * message.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class LogFileClientStorageException : LogFileClientException
{
    // Constructors
    public LogFileClientStorageException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Forwards to the base status constructor, the only path that fills StatusCode.
    /// </summary>
    public LogFileClientStorageException(string code, string message)
        : base(code, message)
    { }
}
