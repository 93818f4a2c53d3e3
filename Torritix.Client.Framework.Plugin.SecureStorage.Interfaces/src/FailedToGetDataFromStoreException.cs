using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Reading data from a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToGetDataFromStoreException : Exception
    {
        public FailedToGetDataFromStoreException(string message)
            : base(message)
        {
        }

        public FailedToGetDataFromStoreException(string storeName, string dataName, Exception innerException)
            : base($"Failed to get data {dataName} from store {storeName}", innerException)
        {
        }
    }
}
