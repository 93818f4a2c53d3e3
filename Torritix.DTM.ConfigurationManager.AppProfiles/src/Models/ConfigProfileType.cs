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
        /// A client's own (custom) profile: the application configuration profile.
        /// </summary>
        CustomConfigProfile = AppConfigProfile,

        /// <summary>
        /// The default configuration profile.
        /// </summary>
        DefaultConfigProfile
    }
}
