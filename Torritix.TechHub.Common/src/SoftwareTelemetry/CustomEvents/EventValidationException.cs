namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Represents an exception that is thrown when an event fails validation.
/// </summary>
public class EventValidationException : SoftwareTelemetryException
{
    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationException"/>.
    /// </summary>
    public EventValidationException()
        : base() { }

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationException"/>
    /// with the specified error message.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    public EventValidationException(string message) :
        base(message) { }

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationException"/>
    /// with the specified inner exception.
    /// </summary>
    /// <param name="inner">The inner exception that caused the current exception.</param>
    public EventValidationException(Exception inner) :
        base(inner) { }

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationException"/>
    /// with the specified error message and inner exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="inner">The inner exception that caused the current exception.</param>
    public EventValidationException(string message, Exception inner) :
        base(message, inner) { }
}
