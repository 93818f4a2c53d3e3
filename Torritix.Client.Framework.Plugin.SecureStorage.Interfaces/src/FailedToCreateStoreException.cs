using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Creating a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToCreateStoreException : Exception
    {
        public FailedToCreateStoreException(string storeName, Exception innerException)
            : base($"Failed to create store {storeName}", innerException)
        {
        }
    }
}
