using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Persistence.File
{
    /// <summary>
    /// Allows to serialize a dictionary object to JSON and save it to a file.
    /// </summary>
    public interface IDictionarySerializer
    {
        /// <summary>
        /// Serializes the provided Dictionary{TKey, TValue} and saves it to the encrypted file
        /// pointed to by the provided FilePath.
        /// </summary>
        /// <typeparam name="TKey">The data type of the dictionary key.</typeparam>
        /// <typeparam name="TValue">The data type of the dictionary value.</typeparam>
        /// <param name="dictionary">The Dictionary{TKey, TValue} instance to serialize to the provided file.</param>
        /// <param name="filePath">The full path of the file to save.</param>
        /// <param name="cancellationToken">Used to observe a cancellation request made by the caller.</param>
        /// <returns>A void task.</returns>
        Task SaveToFileAsync<TKey, TValue>(Dictionary<TKey, TValue> dictionary, string filePath, CancellationToken cancellationToken);
    }
}
