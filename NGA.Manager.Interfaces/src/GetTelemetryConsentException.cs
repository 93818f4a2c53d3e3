namespace NGA.Manager.Interfaces;

/// <summary>
/// The telemetry consent could not be read.
/// </summary>
public class GetTelemetryConsentException : Exception
{
    public GetTelemetryConsentException(string message) : base(message) { }

    public GetTelemetryConsentException(string message, Exception inner) : base(message, inner) { }
}
