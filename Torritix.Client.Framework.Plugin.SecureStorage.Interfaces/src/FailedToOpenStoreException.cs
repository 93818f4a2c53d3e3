using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Opening a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToOpenStoreException : Exception
    {
        public FailedToOpenStoreException(string storeName, Exception innerException)
            : base($"Failed to open store {storeName}", innerException)
        {
        }
    }
}
