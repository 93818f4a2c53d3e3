namespace Torritix.DTM.ConfigurationManager.AppProfiles.Models
{
    /// <summary>
    /// The type of configuration profile.
    /// </summary>
    public enum ConfigProfileType
    {
        /// <summary>
        /// An application configuration profile.
        /// </summary>
        AppConfigProfile,

        /// <summary>
        /// The default configuration profile.
        /// </summary>
        DefaultConfigProfile
    }
}
