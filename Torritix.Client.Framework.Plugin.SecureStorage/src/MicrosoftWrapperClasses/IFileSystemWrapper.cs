using System.Security.AccessControl;

namespace Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses
{
    /// <summary>
    /// File and directory access control and existence checks kept behind an interface.
    /// </summary>
    public interface IFileSystemWrapper
    {
        /// <summary>
        /// Get the access control settings of the specified file
        /// </summary>
        /// <param name="path">The relative or absolute path of the file.</param>
        /// <returns>Access control settings for the file.</returns>
        FileSecurity GetFileAccessControl(string path);

        /// <summary>
        /// Set the access control settings of the specified file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="newSecuritySettings"></param>
        void SetFileAccessControl(string path, FileSecurity newSecuritySettings);

        /// <summary>
        /// Determines whether the specified file exists.
        /// </summary>
        /// <param name="path">The path of the file</param>
        /// <returns>True if the caller has the required permissions and path contains the name of an existing file, otherwise, false.</returns>
        bool FileExists(string path);

        /// <summary>
        /// Get the access control settings of the specified directory.
        /// </summary>
        /// <param name="path">The relative or absolute path of the directory.</param>
        /// <returns>Access control settings for the directory.</returns>
        DirectorySecurity GetDirectoryAccessControl(string path);

        /// <summary>
        /// Set the access control settings of the specified directory.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="newSecuritySettings"></param>
        void SetDirectoryAccessControl(string path, DirectorySecurity newSecuritySettings);

        /// <summary>
        /// Determines whether the specified directory exists.
        /// </summary>
        /// <param name="path">The directory location</param>
        /// <returns>True if path refers to an existing directory; False if the directory does not exist or an error occurs when trying to determine if the specified directory exists.</returns>
        bool DirectoryExists(string path);
    }
}
