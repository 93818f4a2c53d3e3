namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// Wraps <see cref="System.IO"/> and its properties and methods, so callers can substitute a test double.
    /// </summary>
    internal interface IFilesystem
    {
    }
}
