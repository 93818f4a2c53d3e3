namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Encapsulates validation options for an event.
/// </summary>
public class EventValidationOptions
{
    /// <summary>
    /// Gets the maximum allowed size, in bytes, for the sum of an event's metadata and data.
    /// </summary>
    public long MaxEventMetadataAndDataSizeBytes { get; }

    /// <summary>
    /// Gets the <see cref="AssociatedFileValidationOptions"/> for validating an event's associated file.
    /// </summary>
    public AssociatedFileValidationOptions AssociatedFileValidationOptions { get; } = AssociatedFileValidationOptions.Defaults;

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationOptions"/>.
    /// </summary>
    public EventValidationOptions()
    {
        // 64 * 1024 = 65,536 bytes.
        MaxEventMetadataAndDataSizeBytes = EventValidationOptionsDefaults.DefaultMaxEventMetadataAndDataSizeBytes;
        AssociatedFileValidationOptions = Common.SoftwareTelemetry.CustomEvents.AssociatedFileValidationOptions.Defaults;
    }

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationOptions"/>.
    /// </summary>
    /// <param name="maxEventMetadataAndDataSizeBytes">
    /// The maximum allowed size, in bytes, for the sum of an event's metadata and data.
    /// </param>
    public EventValidationOptions(long maxEventMetadataAndDataSizeBytes) : this()
    {
        // Zero or negative falls back to 65,536 bytes instead of throwing. For example, 0 gives
        // 65,536 and 1000 stays 1000.
        MaxEventMetadataAndDataSizeBytes = maxEventMetadataAndDataSizeBytes > 0
            ? maxEventMetadataAndDataSizeBytes
            : EventValidationOptionsDefaults.DefaultMaxEventMetadataAndDataSizeBytes;
        AssociatedFileValidationOptions = Common.SoftwareTelemetry.CustomEvents.AssociatedFileValidationOptions.Defaults;
    }

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidationOptions"/>.
    /// </summary>
    /// <param name="maxEventMetadataAndDataSizeBytes">
    /// The maximum allowed size, in bytes, for the sum of an event's metadata and data.
    /// </param>
    /// <param name="associatedFileValidationOptions">
    /// The options for validating an event's associated file.
    /// </param>
    public EventValidationOptions(long maxEventMetadataAndDataSizeBytes,
        AssociatedFileValidationOptions associatedFileValidationOptions)
        : this(maxEventMetadataAndDataSizeBytes)
    {
        // Null falls back to the shared Defaults instance, so every options object without its own
        // file options refers to that one object.
        AssociatedFileValidationOptions =
            associatedFileValidationOptions ?? SoftwareTelemetry.CustomEvents.AssociatedFileValidationOptions.Defaults;
    }

    /// <summary>
    /// Gets the default <see cref="EventValidationOptions"/>.
    /// </summary>
    public static readonly EventValidationOptions Defaults = new();
}
