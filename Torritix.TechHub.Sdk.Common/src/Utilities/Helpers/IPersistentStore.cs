namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    /// <summary>
    /// The interface to be implemented by secure store implementations
    /// </summary>
    public interface IPersistentStore
    {
        /// <summary>
        /// Retrieves the value associated with the specified key
        /// </summary>
        /// <param name="key">the lookup key</param>
        /// <typeparam name="T">the expected type of the object</typeparam>
        /// <returns>The object associated with the key, or <c>null</c> if not found</returns>
        T GetValue<T>(string key);

        /// <summary>
        /// Attempts to locate the object associated with the specified key
        /// </summary>
        /// <param name="key">the lookup key</param>
        /// <typeparam name="T">the expected type of the object</typeparam>
        /// <returns>
        /// a tuple (found, value) where found is <c>true</c> if the value was retrieved while <c>false</c> if
        /// no object was associated with the key.  Value will be the null value.
        /// </returns>
        (bool found, T value) TryGetValue<T>(string key);
        
        /// <summary>
        /// Gets whether there is a value associated with the key
        /// </summary>
        /// <param name="Key">the lookup key</param>
        /// <returns><c>true</c> if an object exists, else <c>false</c></returns>
        bool ContainsKey(string Key);

        /// <summary>
        /// Associates the key with the given value.  If a value is already associated with the key it is dissapociated.
        /// </summary>
        /// <param name="key">the lookup key</param>
        /// <param name="value">the value to set</param>
        /// <typeparam name="T">the type of value in question</typeparam>
        /// <returns><c>true</c> if the object was set to the specific value, else <c>false</c></returns>
        bool SetValue<T>(string key, T value);

        /// <summary>
        /// Removes the lookup key if it exists from the store
        /// </summary>
        /// <param name="key">the lookup key</param>
        void Remove(string key);

        /// <summary>
        /// Removes all lookup keys form the store
        /// </summary>
        void Clear();
    }
}
