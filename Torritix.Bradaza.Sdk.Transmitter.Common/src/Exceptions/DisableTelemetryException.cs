namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

public class DisableTelemetryException : Exception
{
    public DisableTelemetryException(string message) : base(message) { }

    public DisableTelemetryException(string message, Exception inner) : base(message, inner) { }
}
