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
    }
}
