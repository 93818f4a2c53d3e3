namespace Torritix.TechHub.Common.PluginInterfaces;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

/// <summary>
/// Interface that a profile configuration manager has to provide.
/// </summary>
public interface IConfigurationProfilePersistence
{
    /// <summary>
    /// Update database with the given state for this configuration profile.
    /// </summary>
    /// <param name="configurationProfileId">configurationProfileId.</param>
    /// <param name="profileState">State.</param>
    /// <param name="cancellationToken">Gets notification to stop the async operation.</param>
    /// <returns>Task with status.</returns>
    Task<bool> UpdateConfigurationProfileStateAsync(ProfileId configurationProfileId, ProfileState profileState, CancellationToken cancellationToken);

    /// <summary>
    /// Load all the configuration profiles from database.
    /// </summary>
    /// <param name="cancellationToken">Gets notification to stop the async operation.</param>
    /// <returns>Task with status.</returns>
    Task<List<IConfigurationProfile>> LoadConfigurationProfilesAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Load configuration profiles from database by profile ID.
    /// </summary>
    /// <param name="profileId">Profile ID.</param>
    /// <param name="cancellationToken">Gets notification to stop the async operation.</param>
    /// <returns>Requested configuration profile state.</returns>
    Task<ProfileState> GetProfileStateAsync(ProfileId profileId, CancellationToken cancellationToken);
}
