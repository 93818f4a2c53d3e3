/*
 * Abstracts registry access: the factory opens, creates or deletes keys by hive, path and view,
 * and each key it returns can read and write typed values and walk its own values and subkeys.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    /// <summary>
    /// Extends IDisposable, so keys from the factory or from OpenSubKey and CreateSubKey can be
    /// released with using blocks.
    /// </summary>
    public interface IRegistryKey : IDisposable
    {
        void Open(RegistryHive hive, string subKey = null, RegistryView view = RegistryView.Registry64);
        IRegistryKey OpenSubKey(string subKey);
        IRegistryKey CreateSubKey(string subKey, RegistrySecurity accessControl = null);
        void Close();

        T QueryValue<T>(string valueName, T defaultValue = default(T));
        void SetValue<T>(string valueName, T value);

        /// <summary>
        /// Each value comes back as a pair of its name and its data typed as object, which leaves
        /// conversion to the caller.
        /// </summary>
        IEnumerable<Tuple<string, object>> EnumValues();
        IEnumerable<IRegistryKey> EnumSubKeys();
    }

    public interface IRegistryKeyFactory
    {
        IRegistryKey OpenKey(RegistryHive hive, string subKey = null, RegistryView view = RegistryView.Registry64);
        IRegistryKey OpenKey(string subKey = null, RegistryView view = RegistryView.Registry64);
        IRegistryKey CreateKey(RegistryHive hive, string subKey, RegistrySecurity accessControl = null, RegistryView view = RegistryView.Registry64);
        void DeleteKey(RegistryHive hive, string subKey, RegistryView view = RegistryView.Registry64);
    }
}
