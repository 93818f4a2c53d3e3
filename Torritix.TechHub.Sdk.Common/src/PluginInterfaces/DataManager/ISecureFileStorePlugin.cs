using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// Plugin interface to store secure files
    /// </summary>
    public interface ISecureFileStorePlugin : IInitializationNotificationSupport
    {
        /// <summary>
        /// Asynchronous operation for storing secure file
        /// </summary>
        /// <returns>
        /// Task for asynchronous operation of storing secure file
        /// </returns>
        Task StoreFileAsync(SecureFileId fileId, string path, TimeSpan retention, CancellationToken ct);

        /// <summary>
        /// Asynchronous operation for retrieving secure file
        /// </summary>
        /// <returns>
        /// Task for asynchronous operation of retrieving secure file.
        /// Returns a tuple (fileName, content) if the secure file exists
        /// </returns>
        Task<(string fileName, string content)> RetrieveFileAsync(SecureFileId fileId, ClientAppId appId, CancellationToken ct);

        /// <summary>
        /// Asynchronous operation for removing secure file
        /// </summary>
        /// <returns>
        /// Task for asynchronous operation of removing secure file
        /// </returns>
        Task RemoveFileAsync(SecureFileId fileId, CancellationToken ct);

        /// <summary>
        /// Asynchronous operation for checking if secure file exists
        /// </summary>
        /// <returns>
        /// Task<bool> for asynchronous operation of checking file exists
        /// The result will be true if the secure file exists and false if it does not
        /// </returns>
        Task<bool> FileExistsAsync(SecureFileId fileId, CancellationToken ct);
    }
}
