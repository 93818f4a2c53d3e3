using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Deleting data from a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToDeleteDataFromStoreException : Exception
    {
        public FailedToDeleteDataFromStoreException(string storeName, string dataName, Exception innerException)
            : base($"Failed to delete data {dataName} from store {storeName}", innerException)
        {
        }
    }
}
