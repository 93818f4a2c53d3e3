using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator
{
    /// <summary>
    /// Interface defines the operations for handling configuration requests from an apps such as DTW.
    /// </summary>
    public interface IConfigurationRequestHandler

    {
        /// <summary>
        /// Used to apply a <see cref="CoreConfig"/> to the core
        /// </summary>
        /// <param name="appId">the registration identifier of the request sender</param>
        /// <param name="jsonConfiguration">the JSON <see cref="CoreConfig"/> to apply</param>
        /// <param name="cancellationToken">the cancellation token</param>
        /// <returns>a task that completes after all requested changes have been applied</returns>
        Task ApplyCoreConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken);


        /// <summary>
        /// Used to apply an <see cref="AppConfig"/> to the core
        /// </summary>
        /// <param name="appId">the registration identifier of the request sender</param>
        /// <param name="jsonConfiguration">the JSON <see cref="AppConfig"/> to apply</param>
        /// <param name="cancellationToken">the cancellation token</param>
        /// <returns>a task that completes after all requested changes have been applied</returns>
        Task ApplyAppConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken);

        /// <summary>
        /// Used to apply an <see cref="ItproConfig"/> to the core
        /// </summary>
        /// <param name="appId">the registration identifier of the request sender</param>
        /// <param name="jsonConfiguration">the JSON <see cref="ItproConfig"/> to apply</param>
        /// <param name="cancellationToken">the cancellation token</param>
        /// <returns>a task that completes after all requested changes have been applied</returns>
        Task ApplyITProConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken);

        /// <summary>
        /// Used to apply an <see cref="FlagsConfig"/> to the core
        /// </summary>
        /// <param name="appId">the registration identifier of the request sender</param>
        /// <param name="jsonConfiguration">the JSON <see cref="FlagsConfig"/> to apply</param>
        /// <param name="cancellationToken">the cancellation token</param>
        /// <returns>a task that completes after all requested changes have been applied</returns>
        Task ApplyFlagConfiguration(ClientAppId appId, string jsonConfiguration, CancellationToken cancellationToken);

        /// <summary>
        /// The client apps that have a custom app configuration profile applied.
        /// </summary>
        Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfilesAsync(CancellationToken cancellationToken);
    }
}
