/*
 * Checks custom software telemetry events, and optionally an attached file, against size limits
 * from an EventValidationOptions instance, throwing rather than returning a result. Event checks
 * cover a null event or blank EventType and then the computed metadata-plus-data size. File checks
 * skip a missing path, compare the size on disk to the file limit, and only then call the injected
 * file validator. Limit failures raise EventValidationException, with the limit formatted for
 * display.
 */
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Provides methods for validating custom software telemetry event inputs.
/// </summary>
public class EventValidator : IEventValidator
{
    private readonly FileSystemUtility _fileSystemUtility;
    private readonly IFileValidator _fileValidator;
    private readonly EventValidationOptions _validationOptions;

    /// <summary>
    /// Constructs a new instance of <see cref="EventValidator"/>.
    /// </summary>
    /// <param name="fileSystemUtility">A utility for performing file system operations.</param>
    /// <param name="fileValidator">A component for validating files.</param>
    /// <param name="validationOptions">The event validation options.</param>
    public EventValidator(FileSystemUtility fileSystemUtility,
        IFileValidator fileValidator,
        EventValidationOptions validationOptions)
    {
        _fileSystemUtility = fileSystemUtility ?? throw new ArgumentNullException(nameof(fileSystemUtility));
        _fileValidator = fileValidator ?? throw new ArgumentNullException(nameof(fileValidator));
        _validationOptions = validationOptions ?? throw new ArgumentNullException(nameof(validationOptions));
    }

    /// <inheritdoc/>
    public void Validate(CustomSoftwareTelemetryEvent eventValue)
    {
        // A null event, a null or blank EventType, or an oversized event is rejected here.
        ArgumentNullException.ThrowIfNull(eventValue, nameof(eventValue));
        ArgumentException.ThrowIfNullOrWhiteSpace(eventValue.EventType);
        ValidateEventMetadataAndDataSize(eventValue);
    }

    /// <inheritdoc/>
    public void Validate(CustomSoftwareTelemetryEvent eventValue, AssociatedFile associatedFile)
    {
        // Event checks run first, so an invalid event throws before the file system is touched.
        Validate(eventValue);
        ValidateAssociatedFile(associatedFile);
    }

    private void ValidateEventMetadataAndDataSize(CustomSoftwareTelemetryEvent eventValue)
    {
        // The limit is inclusive: with a limit of 65536 bytes, a size of exactly 65536 passes and
        // 65537 throws.
        if (eventValue.CalculateEventMetadataAndDataSize() > _validationOptions.MaxEventMetadataAndDataSizeBytes)
        {
            string maxSizeDisplay = FileSystemUtility.FormatBytes(_validationOptions.MaxEventMetadataAndDataSizeBytes);
            throw new EventValidationException(
                $"The event metadata size + event data size exceeds the maximum allowed size ({maxSizeDisplay}).");
        }
    }

    private void ValidateAssociatedFile(AssociatedFile associatedFile)
    {
        // A null file, or a null or blank path, means there is nothing to validate, not an error.
        if (string.IsNullOrWhiteSpace(associatedFile?.FilePath))
            return;

        if (_fileSystemUtility.GetFileSize(associatedFile.FilePath) > _validationOptions.AssociatedFileValidationOptions.MaxFileSizeBytes) 
        {
            string maxSizeDisplay = FileSystemUtility.FormatBytes(_validationOptions.AssociatedFileValidationOptions.MaxFileSizeBytes);
            throw new EventValidationException($"The associated file size exceeds the maximum allowed size ({maxSizeDisplay}).");
        }

        // This content check runs only after the size check passes.
        _fileValidator.ValidateFile(associatedFile.FilePath);
    }
}
