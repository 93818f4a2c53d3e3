/*
 * Exception for an unauthorized device registration, offering the three standard message and
 * inner-exception constructors.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

public class UnAuthorizedDeviceRegException : Exception
{
    public UnAuthorizedDeviceRegException() { }

    public UnAuthorizedDeviceRegException(string message)
        : base(message) { }

    public UnAuthorizedDeviceRegException(string message, Exception inner)
        : base(message, inner) { }
}
