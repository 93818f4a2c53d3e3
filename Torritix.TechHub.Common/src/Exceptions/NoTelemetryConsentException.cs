using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common.Exceptions;

/// <summary>
/// Data was not transmitted because the user has not given telemetry consent.
/// </summary>
[Serializable]
public class NoTelemetryConsentException : DtpException
{
    public NoTelemetryConsentException(string message) : base(message)
    {
    }
}
