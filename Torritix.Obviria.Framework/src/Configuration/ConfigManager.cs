using System;
using System.Collections.Concurrent;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// Names the provider that a settings class reads its values through.
    /// </summary>
    public static class ConfigManager
    {
        private static readonly ConcurrentDictionary<Type, object> _Providers = new ConcurrentDictionary<Type, object>();

        public static void Configure(Type settingsType, object provider)
        {
            _Providers[settingsType] = provider;
        }

        public static object GetProvider(Type settingsType) => _Providers.TryGetValue(settingsType, out var provider) ? provider : null;
    }
}
