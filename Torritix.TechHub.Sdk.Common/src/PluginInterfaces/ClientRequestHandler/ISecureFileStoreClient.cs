using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler
{
    /// <summary>
    /// Client interface to retrieve and delete a secure file depending on access policy.
    /// </summary>
    public interface ISecureFileStoreClient
    {
        /// <summary>
        /// Asynchronous implementation of retrieving secure file with specified id
        /// </summary>
        /// <returns>
        /// Task for asynchronous operation of retrieving file. Returns a tuple (fileName, content)
        /// </returns>
        Task<(string, string)> RetrieveFileAsync(ClientAppId appId, SecureFileId fileId,
            CancellationToken ct);

        /// <summary>
        /// Asynchronous implementation of removing secure file with specified filename
        /// </summary>
        /// <returns>
        /// Task for asynchronous operation of removing file
        /// </returns>
        Task RemoveFileAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct);
        
        /// <summary>
        /// Asynchronous implementation of checking if secure file with specified filename exists
        /// </summary>
        /// <returns>
        /// Task<bool> for asynchronous operation of checking file exists
        /// The result will be true if the secure file exists and false if it does not
        /// </returns>
        Task<bool> FileExistsAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct);
    }
}
