namespace Torritix.DTM.Common
{
    /// <summary>
    /// How a piece of telemetry may be transmitted.
    /// </summary>
    [Flags]
    public enum TransmissionOptions
    {
        None = 0,
        NoOption = None,
        SendNow = 1,
        DoNotSend = 2,
        RequireEncryption = 4,
        AllowWithoutUserConsent = 8,
        TelemetryFilter = 16,
    }
}
