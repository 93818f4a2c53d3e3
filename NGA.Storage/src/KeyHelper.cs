using System;

namespace NGA.Storage
{
    /// <summary>
    /// Helper for the key for the settings store
    /// </summary>
    public static class KeyHelper
    {
        /// <summary>
        /// Key for storing data in the settings store
        /// </summary>
        /// <param name="pluginId">Plugin ID, on which the data belongs</param>
        /// <param name="guid">Guid identity of the data for which the key is created for</param>
        /// <returns>Key to be used for storing data in the settings store</returns>
        public static string GetKey(Guid pluginId, Guid guid)
        {
            // Both GUIDs are lowercased so the same pair always gives the same key regardless of
            // how the Guid was formatted elsewhere.
            return $"{StorageHelper.ToLower(pluginId)}_{StorageHelper.ToLower(guid)}";
        }

        /// <summary>
        /// Key for storing data in the settings store
        /// </summary>
        /// <param name="sid">Sid of user on which the data belongs</param>
        /// <param name="guid">Guid identity of the data for which the key is created for</param>
        /// <returns>Key to be used for storing data in the settings store</returns>
        public static string GetKey(string sid, Guid guid)
        {
             // The sid is used as given, not lowercased, so callers must pass it in one consistent
             // casing or lookups will miss.
             return $"{sid}_{StorageHelper.ToLower(guid)}";
        }

        /// <summary>
        /// Helper method to get plugin id from specified key
        /// </summary>
        /// <param name="key">Settings store key</param>
        /// <returns>Plugin ID part from the key</returns>
        public static string GetPluginId(string key)
        {
            // Only a key with exactly one underscore is accepted; a sid containing an underscore
            // yields more than two parts and throws.
            var splittedKey = key.Split('_');
            if (splittedKey.Length != 2)
            {
                throw new InvalidOperationException("GetPluginId size is not correct");
            }

            // The prefix is lowercased, so a plugin GUID key returns the same form GetKey
            // produced.
            return splittedKey[0].ToLower();
        }

    }
}
