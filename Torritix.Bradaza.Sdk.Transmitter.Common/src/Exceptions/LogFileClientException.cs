/*
 * Exception for log file client failures that can carry a status code and status message alongside
 * the usual message and inner exception.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class LogFileClientException : Exception
{
    // Constructors
    public LogFileClientException() { }

    public LogFileClientException(string message) : base(message) { }

    /// <summary>
    /// The wrapped exception's message is reused, so a null exc throws NullReferenceException
    /// before the base constructor runs.
    /// </summary>
    public LogFileClientException(Exception exc) : base(exc.Message, exc) { }

    /// <summary>
    /// Only this constructor sets StatusCode and StatusMessage; every other constructor leaves both
    /// null.
    /// </summary>
    public LogFileClientException(string statusCode, string statusMessage) : base(statusMessage)
    {
        StatusCode = statusCode;
        StatusMessage = statusMessage;
    }

    public LogFileClientException(string message, Exception inner) : base(message, inner) { }

    // Properties
    public string StatusCode { get; protected set; }

    public string StatusMessage { get; protected set; }
}
