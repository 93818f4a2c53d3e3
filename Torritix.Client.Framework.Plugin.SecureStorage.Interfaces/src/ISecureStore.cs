using System.Collections.Generic;
using Torritix.Client.Framework.Helper;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// An opened store: named data encrypted with the store's key.
    /// </summary>
    public interface ISecureStore
    {
        string Name { get; }

        bool DataExists(string dataName);

        /// <summary>
        /// Adds the data, or replaces it when data of the name exists; the buffer is disposed.
        /// </summary>
        ISecureData SetData(string dataName, PinnedArray<byte> bytes);

        ISecureData GetData(string dataName);

        IList<string> GetDataNames();

        void Delete(string dataName);
    }
}
