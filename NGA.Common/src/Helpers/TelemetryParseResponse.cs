namespace NGA.Common.Helpers
{
    /// <summary>
    /// The telemetry choice that the telemetry files hold: none, consent or no consent.
    /// </summary>
    public enum TelemetryParseResponse
    {
        Unknown,
        Consent,
        NoConsent,
    }
}
