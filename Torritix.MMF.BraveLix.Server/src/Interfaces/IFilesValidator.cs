using System.ComponentModel.DataAnnotations;

namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Checks uploaded files and request properties; each check gives ValidationResult.Success (null)
/// when it passes, or the reason it failed.
/// </summary>
public interface IFilesValidator
{
    ValidationResult? ValidateAudioFile(IFormFile file);

    ValidationResult? ValidateFileContent(IFormFile file, string caller);

    ValidationResult? ValidateFileContent(List<string> base64Files, string caller);

    ValidationResult? ValidateFileSizeSquare(IFormFile file, string caller);

    ValidationResult? ValidateBase64FilesSize(List<string> base64Files, string caller);

    ValidationResult? ValidateProperty(object instance, string propertyName, string traceId, ILogger logger);
}
