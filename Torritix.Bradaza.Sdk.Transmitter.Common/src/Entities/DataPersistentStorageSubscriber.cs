using System;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// The store that the host lends the SDK to keep values across restarts: GetCache reads a
    /// value by key, OnCacheModification writes one. Both are null while no host subscribed.
    /// </summary>
    public static class DataPersistentStorageSubscriber
    {
        public static Func<string, string> GetCache;

        public static Action<string, string> OnCacheModification;
    }
}
