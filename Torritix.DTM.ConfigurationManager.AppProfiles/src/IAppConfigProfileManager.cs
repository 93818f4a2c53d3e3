using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.ConfigurationManager.AppProfiles
{
    /// <summary>
    /// Interface for managing App config profiles.
    /// </summary>
    public interface IAppConfigProfileManager
    {
        /// <summary>
        /// Gets all the App config profiles that match the ConfigProfileTypes specified.
        /// </summary>
        /// <param name="configProfileTypes">The configuration types to get. Defaults to all.</param>
        Task<IEnumerable<AppConfigProfile>> GetAppConfigProfilesAsync(ConfigProfileType[]? configProfileTypes = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the custom app config profiles installed on the system.
        /// </summary>
        Task<IEnumerable<AppConfigProfile>> GetCustomAppConfigProfilesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the default app config profile.
        /// </summary>
        Task<AppConfigProfile> GetDefaultAppConfigProfileAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the app config profile for the specified ClientAppId.
        /// </summary>
        Task<AppConfigProfile> GetAppConfigProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Applies the jsonConfiguration as the default app config profile for the specified ClientAppId.
        /// </summary>
        Task ApplyDefaultAppConfigProfileAsync(ClientAppId clientAppId, string jsonConfiguration, CancellationToken cancellationToken = default);

        /// <summary>
        /// Applies the jsonConfiguration as custom app config profile for the specified ClientAppId.
        /// </summary>
        Task ApplyAppConfigProfileAsync(ClientAppId clientAppId, string jsonConfiguration, CancellationToken cancellationToken = default);

        /// <summary>
        /// Clears the app config profile set for the specified ClientAppId.
        /// </summary>
        Task ClearAppConfigProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Validate the jsonConfiguration against the installed manifest app config profile schema for the specified ClientAppId.
        /// </summary>
        Task ValidateAsync(ClientAppId clientAppId, ConfigProfileType configProfileType, string jsonConfiguration, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the ClientAppIds that have Custom App Configs Profiles.
        /// </summary>
        Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfiles(CancellationToken cancellationToken = default);
    }
}
