/*
 * Checks a file path before upload, in three stages. First it rejects blocked extensions, then
 * paths that don't exist, and for .zip files it also checks the names of the entries inside.
 * Because the extension test runs first, a blocked type such as "a.exe" fails with
 * ArgumentException even when no such file exists.
 */
using Torritix.TechHub.Common.Utilities;

namespace Torritix.TechHub.Common.Utilities;

public class FileValidator :IFileValidator
{
    /// <summary>
    /// Top-level extensions are matched exactly against these lowercase entries. .zip is not in the
    /// list, so archives go on to the entry check, while .gz and .rar archives are rejected
    /// outright.
    /// </summary>
    private static readonly string[] UnsupportedUploadFileTypes = 
    [
        ".bat",
        ".cmd",
        ".com",
        ".cpl",
        ".dat",
        ".dll",
        ".drm",
        ".drv",
        ".exe",
        ".gz",
        ".inf",
        ".ini",
        ".jar",
        ".lnk",
        ".msg",
        ".msi",
        ".msp",
        ".pdb",
        ".pst",
        ".rar",
        ".rtf",
        ".sca",
        ".sys",
        ".tmp"
    ];

    private readonly FileSystemUtility _fileSystemUtility;

    public FileValidator(FileSystemUtility fileSystemUtility)
    {
        _fileSystemUtility = fileSystemUtility ?? throw new ArgumentNullException(nameof(fileSystemUtility));
    }

    public void ValidateFile(string filePath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);

        // Lowercasing lets "REPORT.EXE" match ".exe". A path with no extension yields an empty
        // string, which skips the list test.
        var fileExtension = Path.GetExtension(filePath)?.ToLowerInvariant();
        if (!string.IsNullOrWhiteSpace(fileExtension) && UnsupportedUploadFileTypes.Any(x =>x.Equals(fileExtension, StringComparison.Ordinal)))
        {
            throw new ArgumentException($"File type \"{fileExtension}\" is not supported.", nameof(filePath));
        }

        if (!_fileSystemUtility.FileExists(filePath))
        {
            throw new FileNotFoundException("The given file does not exist.", filePath);
        }

        // Checks for extension within a .zip file
        if (fileExtension.Equals(".zip", StringComparison.Ordinal))
        {
            // Entry names are matched by suffix, ignoring case, so "bin/tool.EXE" is caught.
            // Directory entries end in "/" and never match.
            var unsupported =
                // This check is a best effort and not guaranteed to be complete, e.g., zip bombs, deeply nested archives
                _fileSystemUtility.GetFilesInZip(filePath)
                    .FirstOrDefault(file => UnsupportedUploadFileTypes.Any(x => file.EndsWith(x, StringComparison.OrdinalIgnoreCase)));
            if (unsupported != null)
            {
                throw new ArgumentException($"The \"{unsupported}\" file is not supported.", nameof(filePath));
            }
        }
    }
}
