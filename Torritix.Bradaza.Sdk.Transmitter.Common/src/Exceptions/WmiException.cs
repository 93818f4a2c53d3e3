/*
 * Exception for WMI failures, offering the three standard message and inner-exception
 * constructors.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class WmiException : Exception
{
    public WmiException() { }

    public WmiException(string message) : base(message) { }

    public WmiException(string message, Exception inner) : base(message, inner) { }
}
