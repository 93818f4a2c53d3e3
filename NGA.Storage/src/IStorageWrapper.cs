using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.Storage
{
    /// <summary>
    /// Interface for wrapper for managing data stored in secure data storage
    /// </summary>
    public interface IStorageWrapper
    {
        /// <summary>
        /// Adds value with specified key to storage - only fails if there is already a value for this key
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <param name="value">Value to be stored</param>
        /// <returns>Task indicating the storing operation</returns>
        Task AddAsync(string key, object value);

        /// <summary>
        /// Updates existing value specified by key with value - only fails if there is not a value for this key
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <param name="value">Value to be stored</param>
        /// <returns>Task indicating the storing operation</returns>
        Task UpdateAsync(string key, object value);

        /// <summary>
        /// Stores value in specified key - add or update
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <param name="value">Value to be stored</param>
        /// <returns>Task indicating the storing operation</returns>
        Task SetAsync(string key, object value);

        /// <summary>
        /// Removes value specified by key
        /// </summary>
        /// <param name="key">Storage key</param>
        /// <returns>Task indicating the removing operation</returns>
        Task RemoveAsync(string key, bool throwExceptionIfNoData = true);

        /// <summary>
        /// Gets value specified by key
        /// </summary>
        /// <typeparam name="T">Type of value to be returned</typeparam>
        /// <param name="key">Storage key</param>
        /// <returns>Value stored for specified key</returns>
        Task<T> GetAsync<T>(string key);

        /// <summary>
        /// Gets all values stored in this storage
        /// </summary>
        /// <typeparam name="T">Type of values to be returned</typeparam>
        /// <returns>IList with values</returns>
        Task<List<T>> GetListAsync<T>();

        /// <summary>
        /// Gets all values stored in this storage with its keys
        /// </summary>
        /// <typeparam name="T">Type of values to be returned</typeparam>
        /// <returns>Dictionary with keys and values</returns>
        Task<Dictionary<string, T>> GetDictionaryAsync<T>();

        /// <summary>
        /// Check if key exists
        /// </summary>
        /// <param name="key">The key of the data to check</param>
        Task<bool> KeyExistsAsync(string key);
    }
}
