using System;
using System.Collections.Generic;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Helper;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Describes a store object that can contain multiple sets of binary data.
    /// </summary>
    public interface IStore
    {
        /// <summary>
        /// The name of this store object
        /// </summary>
        String Name { get; }

        /// <summary>
        /// The key unqiue identifier for this store object
        /// </summary>
        String KeyId { get; }

        /// <summary>
        /// Reports whether data with this name is in the store.
        /// </summary>
        bool DataExists(string dataName);

        /// <summary>
        /// Adds/overwrites the binary data for the specified data name to/in this store object.
        /// </summary>
        /// <param name="dataName">The name of the object to add to this store</param>
        /// <param name="bytes">The detailed binary data to add</param>
        IStoreData AddData(string dataName, PinnedArray<byte> bytes);

        /// <summary>
        /// Retrieves the binary data from this store for the specified data name/identifier
        /// </summary>
        /// <param name="dataName">The object identifier for the object to retrieve</param>
        /// <returns>The binary data if found</returns>
        IStoreData GetData(string dataName);

        /// <summary>
        /// Removes the object refererence for the specified data name from this store
        /// </summary>
        /// <param name="dataName">The object reference to remove</param>
        void Delete(string dataName);

        /// <summary>
        /// Overload that deletes using a data object in place of its name.
        /// </summary>
        void Delete(IStoreData storeData);

        /// <summary>
        /// Takes ISecureData in place of IStoreData.
        /// </summary>
        void Update(ISecureData storeData);

        IList<string> GetDataNames();
        /// <summary>
        /// Store and per-data versions are returned as long.
        /// </summary>
        long GetStoreVersion();

        long GetStoreDataVersion(string dataName);

        /// <summary>
        /// Sets the store version as a long, while IDbDataAccess.UpdateStoreVersion takes a string.
        /// </summary>
        void SetStoreVersion(long storeVersion);
    }
}
