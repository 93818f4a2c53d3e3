using Microsoft.Win32;

namespace Torritix.Client.Framework.Common
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Opens for reading the key that a full name such as HKEY_LOCAL_MACHINE\SOFTWARE\X names, or
        /// returns null when it does not exist.
        /// </summary>
        public static RegistryKey OpenRegistryKeyFromFullName(string fullName)
        {
            var separator = fullName.IndexOf('\\');
            var hiveName = separator < 0 ? fullName : fullName.Substring(0, separator);
            var hive = hiveName.ToUpperInvariant() switch
            {
                "HKEY_LOCAL_MACHINE" or "HKLM" => Registry.LocalMachine,
                "HKEY_CURRENT_USER" or "HKCU" => Registry.CurrentUser,
                "HKEY_CLASSES_ROOT" or "HKCR" => Registry.ClassesRoot,
                "HKEY_USERS" or "HKU" => Registry.Users,
                "HKEY_CURRENT_CONFIG" or "HKCC" => Registry.CurrentConfig,
                _ => throw new ArgumentException($"Unknown registry hive in {fullName}", nameof(fullName)),
            };

            return separator < 0 ? hive : hive.OpenSubKey(fullName.Substring(separator + 1));
        }

        /// <summary>
        /// A DWORD value of the key, or the default (0 unless given) when the key or the value is missing or of another kind.
        /// </summary>
        public static int GetRegKeyInt(RegistryKey key, string name, int defaultValue = 0) =>
            key?.GetValue(name) is int value ? value : defaultValue;

        /// <summary>
        /// A DWORD value of a key under HKEY_LOCAL_MACHINE, or the default.
        /// </summary>
        public static int GetRegKeyInt(string subKey, string name, int defaultValue)
        {
            using var key = Registry.LocalMachine.OpenSubKey(subKey);
            return GetRegKeyInt(key, name, defaultValue);
        }

        /// <summary>
        /// A string value of the key, or the default (null unless given) when the key or the value is missing or of another kind.
        /// </summary>
        public static string GetRegKeyString(RegistryKey key, string name, string defaultValue = null) =>
            key?.GetValue(name) is string value ? value : defaultValue;

        /// <summary>
        /// A string value of a key under HKEY_LOCAL_MACHINE, or the default.
        /// </summary>
        public static string GetRegKeyString(string subKey, string name, string defaultValue)
        {
            using var key = Registry.LocalMachine.OpenSubKey(subKey);
            return GetRegKeyString(key, name, defaultValue);
        }
    }
}
