using Torritix.Obviria.Configuration;

namespace Torritix.Obviria.UserSettings.Configuration
{
    /// <summary>
    /// The settings that the user chose in the update client, kept in the registry under the
    /// client's settings key, one key a group.
    /// </summary>
    public static class Settings
    {
        private const string SettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Torritix\UpdateService\Clients\Settings\";

        public static class General
        {
            private const string GeneralKey = SettingsKey + nameof(General) + @"\";

            /// <summary>
            /// The proxy that the user set; with UseDefaultProxy the system's proxy is used.
            /// </summary>
            public static class CustomProxySettings
            {
                private const string Key = GeneralKey + nameof(CustomProxySettings) + @"\";

                public static ConfigValue<bool> UseDefaultProxy => ConfigValue<bool>.Read(Key + nameof(UseDefaultProxy), true);

                public static ConfigValue<bool> UseAuthentication => ConfigValue<bool>.Read(Key + nameof(UseAuthentication), false);

                public static ConfigValue<string> Server => ConfigValue<string>.Read(Key + nameof(Server), string.Empty);

                public static ConfigValue<int?> Port => ConfigValue<int?>.Read(Key + nameof(Port), null);

                public static class ProxyAuthentication
                {
                    private const string AuthenticationKey = Key + nameof(ProxyAuthentication) + @"\";

                    public static ConfigValue<string> UserName => ConfigValue<string>.Read(AuthenticationKey + nameof(UserName), string.Empty);

                    /// <summary>
                    /// The user's proxy password, as the client stored it encrypted.
                    /// </summary>
                    public static ConfigValue<string> Credential => ConfigValue<string>.Read(AuthenticationKey + nameof(Credential), string.Empty);
                }
            }
        }
    }
}
