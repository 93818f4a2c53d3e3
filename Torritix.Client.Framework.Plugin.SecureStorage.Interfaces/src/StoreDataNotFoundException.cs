using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The store holds no data of the name.
    /// </summary>
    [Serializable]
    public sealed class StoreDataNotFoundException : Exception
    {
        public StoreDataNotFoundException(string storeName, string dataName)
            : base($"Data {dataName} not found in store {storeName}")
        {
        }
    }
}
