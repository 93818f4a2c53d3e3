using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    /// <summary>
    ///     Callback invoked by a configuration provider watch
    /// </summary>
    /// <param name="keyName"></param>
    /// <param name="valueName"></param>
    /// <param name="newValue"></param>
    public delegate void ConfigurationWatchCallback(string keyName, string valueName, object newValue);

    /// <summary>
    ///     The Configuration manager is intended to store configurations for an app.
    /// </summary>
    public interface IConfigurationManager
    {
        /// <summary>
        ///     Create a configuration section
        /// </summary>
        /// <param name="keyName"></param>
        void CreateKey(string keyName);

        /// <summary>
        ///     Delete a Configuration section
        /// </summary>
        /// <param name="keyName"></param>
        void DeleteKey(string keyName);

        /// <summary>
        ///     Determine if a configuration section exists
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        bool ExistsKey(string keyName);

        /// <summary>
        ///     Determine if a value exists in a section
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <returns></returns>
        bool ExistsValue(string keyName, string valueName);

        /// <summary>
        ///     Delete a value from a config section
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        void DeleteValue(string keyName, string valueName);

        /// <summary>
        ///     Get a value or return a default value
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        object GetValue(string keyName, string valueName, object defaultValue = null);

        /// <summary>
        /// Sets a value under a section; watchers registered through Watch for this key and value
        /// name may receive the new value through their callback.
        /// </summary>
        void SetValue(string keyName, string valueName, object value);

        /// <summary>
        ///     CPet all the value names under a config section
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        IEnumerable<string> GetValueNames(string keyName);

        /// <summary>
        ///     Register to listen for changes on a specific configuration value
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <param name="callback"></param>
        /// <returns>an <see cref="IDisposable" /> that when <see cref="IDisposable.Dispose" /> revokes the watch</returns>
        IDisposable Watch(string keyName, string valueName, ConfigurationWatchCallback callback);
    }
}
