using System.Collections.Concurrent;
using Torritix.Obviria.FrameworkCore.Storage;

namespace Torritix.Obviria.Configuration.Provider
{
    /// <summary>
    /// Reads settings from the registry key that it is given, and keeps each value once read.
    /// </summary>
    public class CacheProvider
    {
        private readonly ConcurrentDictionary<string, object> _Cache = new ConcurrentDictionary<string, object>();

        public CacheProvider(string storageKey)
        {
            StorageKey = storageKey;
        }

        public string StorageKey { get; }

        public object GetValue(string name, object defaultValue) => _Cache.GetOrAdd(name, n => Registry.GetValue(StorageKey + n, defaultValue));
    }
}
