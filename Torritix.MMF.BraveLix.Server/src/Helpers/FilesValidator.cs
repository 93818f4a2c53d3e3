using System.Collections;
using System.ComponentModel.DataAnnotations;
using SkiaSharp;
using Torritix.MMF.BraveLix.Server.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Helpers;

/// <summary>
/// The checks of uploaded audio and image files: known type, content that decodes, and size.
/// </summary>
public class FilesValidator : IFilesValidator
{
    /// <summary>The request size limit of the image and embedding routes.</summary>
    public const long MaximumFileSize = 104857600L;

    private static readonly string[] AudioContentTypes =
        { "audio/wav", "audio/wave", "audio/x-wav", "audio/mpeg", "audio/mpeg3", "audio/mp3" };

    public ValidationResult? ValidateAudioFile(IFormFile file)
    {
        if (file is null || file.Length == 0)
            return new ValidationResult("Audio file is empty.");
        if (file.Length > MaximumFileSize)
            return new ValidationResult($"Audio file is larger than {MaximumFileSize} bytes.");
        if (!AudioContentTypes.Contains(file.ContentType, StringComparer.OrdinalIgnoreCase))
            return new ValidationResult($"Unsupported audio file type (\"{file.ContentType}\").");
        return ValidationResult.Success;
    }

    public ValidationResult? ValidateFileContent(IFormFile file, string caller)
    {
        if (file is null || file.Length == 0)
            return new ValidationResult($"{caller}: the file is empty.");
        using var stream = file.OpenReadStream();
        using var codec = SKCodec.Create(stream);
        return codec is null
            ? new ValidationResult($"{caller}: the file is not an image.")
            : ValidationResult.Success;
    }

    public ValidationResult? ValidateFileContent(List<string> base64Files, string caller)
    {
        foreach (var base64 in base64Files)
        {
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(base64);
            }
            catch (FormatException)
            {
                return new ValidationResult($"{caller}: an image is not valid Base64.");
            }
            using var data = SKData.CreateCopy(bytes);
            using var codec = SKCodec.Create(data);
            if (codec is null)
                return new ValidationResult($"{caller}: a file is not an image.");
        }
        return ValidationResult.Success;
    }

    public ValidationResult? ValidateFileSizeSquare(IFormFile file, string caller)
    {
        if (file.Length > MaximumFileSize)
            return new ValidationResult($"{caller}: the image is larger than {MaximumFileSize} bytes.");
        using var stream = file.OpenReadStream();
        using var codec = SKCodec.Create(stream);
        if (codec is null)
            return new ValidationResult($"{caller}: the file is not an image.");
        return codec.Info.Width == codec.Info.Height
            ? ValidationResult.Success
            : new ValidationResult($"{caller}: the image must be square ({codec.Info.Width}x{codec.Info.Height}).");
    }

    public ValidationResult? ValidateBase64FilesSize(List<string> base64Files, string caller)
    {
        // Base64 takes four characters for three bytes.
        long total = base64Files.Sum(f => (long)f.Length / 4 * 3);
        return total > MaximumFileSize
            ? new ValidationResult($"{caller}: the images are larger than {MaximumFileSize} bytes.")
            : ValidationResult.Success;
    }

    public ValidationResult? ValidateProperty(object instance, string propertyName, string traceId, ILogger logger)
    {
        var value = instance?.GetType().GetProperty(propertyName)?.GetValue(instance);
        bool present = value switch
        {
            null => false,
            string s => !string.IsNullOrWhiteSpace(s),
            ICollection c => c.Count > 0,
            _ => true
        };
        if (present)
            return ValidationResult.Success;
        logger?.LogDebug("TraceId: {TraceId} - {Property} is not given.", traceId, propertyName);
        return new ValidationResult($"{propertyName} is not given.", new[] { propertyName });
    }
}
