using Torritix.DTM.ConfigurationManager.AppProfiles.Models;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Serializers
{
    /// <summary>
    /// Interface for an app config profile serializer.
    /// </summary>
    internal interface IAppConfigProfileSerializer
    {
        /// <summary>
        /// Deserialize the json to the JsonAppConfigProfile or JsonDefaultAppConfigProfile object.
        /// </summary>
        AppConfigProfile Deserialize(string json);

        /// <summary>
        /// Serializes the JsonAppConfigProfile or JsonDefaultAppConfigProfile to the json.
        /// </summary>
        string Serialize(AppConfigProfile appConfigProfile);
    }
}
