/*
 * Exception type with the three standard constructors, carrying only a message and an optional
 * inner exception.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

public class HttpRetryException : Exception
{
    public HttpRetryException() { }

    public HttpRetryException(string message)
        : base(message) { }

    public HttpRetryException(string message, Exception inner)
        : base(message, inner) { }
}
