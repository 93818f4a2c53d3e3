namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Provides the default values for various <see cref="EventValidationOptions"/> properties.
/// </summary>
public static class EventValidationOptionsDefaults
{
    /// <summary>
    /// Gets the default maximum allowed size, in bytes, for the sum of an event's metadata and data (64KB).
    /// </summary>
    public static readonly long DefaultMaxEventMetadataAndDataSizeBytes = 64 * 1024L; // 64KB
}
