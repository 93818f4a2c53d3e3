using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The store already holds data of the name.
    /// </summary>
    [Serializable]
    public sealed class StoreDataAlreadyExistsException : Exception
    {
        public StoreDataAlreadyExistsException(string storeName, string dataName)
            : base($"Data {dataName} already exists in store {storeName}")
        {
        }
    }
}
