using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common.SoftwareTelemetry;

/// <summary>
/// Represents an exception that is thrown when a software telemetry error occurs.
/// </summary>
public class SoftwareTelemetryException : DtpException
{
    /// <summary>
    /// Constructs a new instance of <see cref="SoftwareTelemetryException"/>.
    /// </summary>
    public SoftwareTelemetryException()
        : base() { }

    /// <summary>
    /// Constructs a new instance of <see cref="SoftwareTelemetryException"/> with the specified error message.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    public SoftwareTelemetryException(string message) :
        base(message) { }

    /// <summary>
    /// Constructs a new instance of <see cref="SoftwareTelemetryException"/> with the specified inner exception.
    /// </summary>
    /// <param name="inner">The inner exception that caused the current exception.</param>
    public SoftwareTelemetryException(Exception inner) :
        base(inner) { }

    /// <summary>
    /// Constructs a new instance of <see cref="SoftwareTelemetryException"/> with the specified error message and inner exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="inner">The inner exception that caused the current exception.</param>
    public SoftwareTelemetryException(string message, Exception inner) :
        base(message, inner) { }
}
