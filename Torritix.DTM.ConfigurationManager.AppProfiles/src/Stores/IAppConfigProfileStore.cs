using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Stores
{
    /// <summary>
    /// Interface for stored app config profiles.
    /// </summary>
    internal interface IAppConfigProfileStore
    {
        /// <summary>
        /// Gets all the AppConfigProfiles by configProfileType.
        /// </summary>
        IEnumerable<AppConfigProfile> GetAll(params ConfigProfileType[] configProfileTypes);

        /// <summary>
        /// Gets the custom app config profiles.
        /// </summary>
        IEnumerable<AppConfigProfile> GetCustom();

        /// <summary>
        /// Gets the default app config profile.
        /// </summary>
        AppConfigProfile GetDefault();

        /// <summary>
        /// Gets the app config profile for the specified client.
        /// </summary>
        AppConfigProfile Get(ClientAppId clientAppId);

        /// <summary>
        /// Sets the app config profile for the specified client
        /// </summary>
        void Set(ClientAppId clientAppId, AppConfigProfile profile);

        /// <summary>
        /// Removes the app config profile for the specified client
        /// </summary>
        void Remove(ClientAppId clientAppId);
    }
}
