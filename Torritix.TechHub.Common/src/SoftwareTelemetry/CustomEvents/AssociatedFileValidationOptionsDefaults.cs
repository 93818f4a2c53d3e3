namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Provides the default values for various <see cref="AssociatedFileValidationOptions"/> properties.
/// </summary>
public static class AssociatedFileValidationOptionsDefaults
{
    /// <summary>
    /// Gets the default maximum allowed file size, in bytes, for an associated file (10MB).
    /// </summary>
    public static readonly long DefaultMaxFileSizeBytes = 10 * 1024 * 1024; // 10MB
}
