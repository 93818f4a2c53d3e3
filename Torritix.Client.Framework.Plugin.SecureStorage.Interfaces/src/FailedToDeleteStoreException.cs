using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Deleting a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToDeleteStoreException : Exception
    {
        public FailedToDeleteStoreException(string storeName, Exception innerException)
            : base($"Failed to delete store {storeName}", innerException)
        {
        }
    }
}
