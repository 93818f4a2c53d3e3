namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Encapsulates validation options for an associated file.
/// </summary>
public class AssociatedFileValidationOptions
{
    /// <summary>
    /// Gets the maximum allowed file size, in bytes, for an associated file.
    /// </summary>
    public long MaxFileSizeBytes { get; } 

    /// <summary>
    /// Constructs a new instance of <see cref="AssociatedFileValidationOptions"/>.
    /// </summary>
    public AssociatedFileValidationOptions()
    {
        // 10 * 1024 * 1024 = 10,485,760 bytes.
        MaxFileSizeBytes = AssociatedFileValidationOptionsDefaults.DefaultMaxFileSizeBytes;
    }

    /// <summary>
    /// Constructs a new instance of <see cref="AssociatedFileValidationOptions"/>.
    /// </summary>
    /// <param name="maxFileSizeBytes">
    /// The maximum allowed file size, in bytes, for an associated file.
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Thrown if <paramref name="maxFileSizeBytes"/> is not a positive integer.
    /// </exception>
    public AssociatedFileValidationOptions(long maxFileSizeBytes)
    {
        // Zero and negative limits throw here. EventValidationOptions instead falls back to its
        // default.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maxFileSizeBytes, nameof(maxFileSizeBytes));
        MaxFileSizeBytes = maxFileSizeBytes;
    }

    /// <summary>
    /// Gets the default <see cref="AssociatedFileValidationOptions"/>.
    /// </summary>
    public static readonly AssociatedFileValidationOptions Defaults = new();
}
