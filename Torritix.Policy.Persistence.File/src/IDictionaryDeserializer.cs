using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Persistence.File
{
    /// <summary>
    /// Deserializes a File.
    /// </summary>
    public interface IDictionaryDeserializer
    {
        /// <summary>
        /// Loads a File and decrypts it.
        /// </summary>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="filePath">The full path of the filename to access.</param>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
        /// <returns>The deserialized dictionary.</returns>
        Task<Dictionary<TKey, TValue>> LoadFromFileAsync<TKey, TValue>(string filePath, CancellationToken cancellationToken);
    }
}
