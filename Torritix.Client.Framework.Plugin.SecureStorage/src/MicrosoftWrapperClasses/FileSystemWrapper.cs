using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Versioning;
using System.Security.AccessControl;

namespace Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses
{
    /// <summary>
    /// FileSystemWrapper
    /// </summary>
    [ExcludeFromCodeCoverage] // no need to write code coverage for wrapping existing code libraries.
    public class FileSystemWrapper : IFileSystemWrapper
    {
        /// <summary>
        /// Gets a System.Security.AccessControl.FileSecurity object that encapsulates the access
        /// control list (ACL) entries for a specified file.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>A System.Security.AccessControl.FileSecurity object that encapsulates the
        ///     access control rules for the current file.</returns>
        /// <exception cref="PlatformNotSupportedException">
        /// The platform does not support this.
        /// </exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="path" />
        ///     is <see langword="null" />.</exception>
        /// <exception cref="System.UnauthorizedAccessException">The caller does not have the
        ///     required permission.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="path" /> is
        ///     empty. -or-<paramref name="path" /> contains one or more
        ///     invalid characters defined by the System.IO.Path.GetInvalidPathChars()
        ///     method.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred, such as the specified
        ///     file is not found.</exception>
        [SupportedOSPlatform("windows")]
        public FileSecurity GetFileAccessControl(string path)
        {
            // Reads the ACL of the file at this path; the path is not opened and no handle is
            // kept.
            return new FileInfo(path).GetAccessControl();
        }

        /// <summary>
        /// Applies access control list (ACL) entries described by a System.Security.AccessControl.FileSecurity
        /// object to the specified file.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <param name="newSecuritySettings">The file security settings to set.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Path or newSecuritySettings is <see langword="null" />.
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        /// <exception cref="PlatformNotSupportedException">
        /// The platform does not support this.
        /// </exception>
        /// <exception cref="System.ArgumentException">Path is empty, contains only white spaces, or
        /// contains one or more invalid characters as defined by <see cref="System.IO.Path.GetInvalidPathChars" />.
        /// -or-<paramref name="path" /> refers to a non-file device,
        ///     such as "con:", "com1:", "lpt1:", etc.
        /// -or- The file stream was opened by using the
        ///     System.IO.FileMode.Append enumeration value.
        /// -or- The caller does not have the required
        ///     permission to increase the Stream.Length property for this stream.</exception>
        [SupportedOSPlatform("windows")]
        public void SetFileAccessControl(string path, FileSecurity newSecuritySettings)
        {
            // Replaces the file's ACL with the sections held in newSecuritySettings, using the
            // caller's own rights.
            new FileInfo(path).SetAccessControl(newSecuritySettings);
        }

        /// <summary>
        /// Determines whether a file exists at the provided path.
        /// </summary>
        /// <param name="path">The path of the file to check existence for.</param>
        /// <returns>Returns whether the file exists or not.</returns>
        public bool FileExists(string path)
        {
            // Returns false rather than throwing when the path is missing, cannot be reached, or
            // names a directory.
            return new FileInfo(path).Exists;
        }

        /// <summary>
        /// Gets a System.Security.AccessControl.DirectorySecurity object that encapsulates the
        /// access control list (ACL) entries for a specified directory.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <returns>A System.Security.AccessControl.DirectorySecurity object that encapsulates
        /// the access control rules for the specified directory.</returns>
        /// <exception cref="PlatformNotSupportedException">
        /// The platform does not support this.
        /// </exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="path" />
        ///     is <see langword="null" />.</exception>
        /// <exception cref="System.UnauthorizedAccessException">The caller does not have the
        ///     required permission.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="path" /> is
        ///     empty. -or-<paramref name="path" /> contains one or more
        ///     invalid characters defined by the System.IO.Path.GetInvalidPathChars()
        ///     method.</exception>
        /// <exception cref="System.IO.IOException">An I/O error occurred, such as the specified
        ///     file is not found.</exception>
        [SupportedOSPlatform("windows")]
        public DirectorySecurity GetDirectoryAccessControl(string path)
        {
            return new DirectoryInfo(path).GetAccessControl();
        }

        /// <summary>
        /// Applies access control list (ACL) entries described by a System.Security.AccessControl.DirectorySecurity
        /// object to the specified directory.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <param name="newSecuritySettings">The directory security settings to set.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Path or newSecuritySettings is <see langword="null" />.
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// The caller does not have the required permission.
        /// </exception>
        /// <exception cref="PlatformNotSupportedException">
        /// The platform does not support this.
        /// </exception>
        /// <exception cref="System.ArgumentException">Path is empty, contains only white spaces, or
        /// contains one or more invalid characters as defined by <see cref="System.IO.Path.GetInvalidPathChars" />.
        /// -or-<paramref name="path" /> refers to a non-file device,
        ///     such as "con:", "com1:", "lpt1:", etc.
        /// -or- The file stream was opened by using the
        ///     System.IO.FileMode.Append enumeration value.
        /// -or- The caller does not have the required
        ///     permission to increase the Stream.Length property for this stream.</exception>
        [SupportedOSPlatform("windows")]
        public void SetDirectoryAccessControl(string path, DirectorySecurity newSecuritySettings)
        {
            // Replaces the directory's ACL with the sections held in newSecuritySettings;
            // inherited entries on children follow the rules it carries.
            new DirectoryInfo(path).SetAccessControl(newSecuritySettings);
        }

        /// <summary>
        /// Determines whether a directory exists at the provided path.
        /// </summary>
        /// <param name="path">The path of the directory to check existence for.</param>
        /// <returns>Returns whether the directory exists or not.</returns>
        public bool DirectoryExists(string path)
        {
            // Returns false rather than throwing when the path is missing, cannot be reached, or
            // names a file.
            return new DirectoryInfo(path).Exists;
        }
    }
}
