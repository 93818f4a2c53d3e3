using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Updating data in a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToUpdateDataInStoreException : Exception
    {
        public FailedToUpdateDataInStoreException(string storeName, string dataName, Exception innerException)
            : base($"Failed to update data {dataName} in store {storeName}", innerException)
        {
        }
    }
}
