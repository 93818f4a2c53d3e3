/*
 * Exception signalling no internet connection, offering the three standard message and
 * inner-exception constructors.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

public class NoInternetException : Exception
{
    public NoInternetException() { }

    public NoInternetException(string message)
        : base(message) { }

    public NoInternetException(string message, Exception inner)
        : base(message, inner) { }
}
