using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Adding data to a store failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToAddDataToStoreException : Exception
    {
        public FailedToAddDataToStoreException(string storeName, string dataName, Exception innerException)
            : base($"Failed to add data {dataName} to store {storeName}", innerException)
        {
        }
    }
}
