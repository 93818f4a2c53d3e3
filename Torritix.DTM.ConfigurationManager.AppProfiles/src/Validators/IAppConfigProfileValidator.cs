using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Validators
{
    /// <summary>
    /// Interface for validating an app config profile.
    /// </summary>
    internal interface IAppConfigProfileValidator
    {
        /// <summary>
        /// Validates the appConfigProfile against the manifest app config profile schema.
        /// </summary>
        /// <exception cref="AppConfigProfileException"> thrown when configuration is not valid</exception>
        void Validate(ClientAppId clientAppId, ConfigProfileType configProfileType, AppConfigProfile appConfigProfile);
    }
}
