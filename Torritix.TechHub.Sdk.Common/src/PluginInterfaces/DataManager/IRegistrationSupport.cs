using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    ///     Supports the registration of well-known client applications.
    /// </summary>
    public interface IRegistrationSupport
    {
        /// <summary>
        ///     Asynchronous operation for storing client app registered by a client app.
        /// </summary>
        /// <param name="clientAppId">The client app's name that was registered.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task containing success status whether clientAppId was registered.</returns>
        Task<bool> SaveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        /// <summary>
        ///     Asynchronous operation for checking if clientAppId has been stored.
        /// </summary>
        /// <param name="clientAppId">Value stored as registered client app identifier.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task containing if clientAppId has been stored or not.</returns>
        Task<bool> IsClientRegisteredAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        /// <summary>
        ///     Asynchronous operation for removing registered clientAppId.
        /// </summary>
        /// <param name="clientAppId">Value stored as registered client app identifier.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task containing if clientAppId was removed or not.</returns>
        Task<bool> RemoveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        /// <summary>
        ///     Asynchronous operation for retrieving all the applications which have ever registered with this core.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task containing all the apps which have ever registered with this core.</returns>
        ValueTask<IEnumerable<(ClientAppId ClientAppId, string ClientAppName)>> GetKnownApplicationsAsync(CancellationToken cancellationToken);

        /// <summary>
        ///     Retrieve an existing client application's assigned name by it's registration ID.
        /// </summary>
        /// <param name="clientAppId">Client app registration ID</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task containing the application name if available.</returns>
        Task<string> GetClientApplicationNameAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        /// <summary>
        ///     Retrieve registered applications.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task containing the registered applications ids else null.</returns>
        Task<List<ClientAppId>> GetRegisteredAppsAsync(CancellationToken cancellationToken);
    }
}
