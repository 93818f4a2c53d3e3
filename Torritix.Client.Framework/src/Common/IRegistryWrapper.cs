using Microsoft.Win32;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The keys and values of a registry hive, by their path below the hive.
    /// </summary>
    public interface IRegistryWrapper
    {
        /// <summary>
        /// The full name of the hive, to which a watcher's key name is joined.
        /// </summary>
        string Hive { get; }

        bool SubKeyExists(string subKeyPath);

        /// <summary>
        /// Opens the key for writing, created when missing.
        /// </summary>
        RegistryKey CreateSubKey(string subKeyPath);

        /// <summary>
        /// The key, or null when it is missing.
        /// </summary>
        RegistryKey OpenSubKey(string subKeyPath, bool writable);

        /// <summary>
        /// Writes a string value of the key, created when missing.
        /// </summary>
        void SetRegKeyString(string subKeyPath, string name, string value);

        /// <summary>
        /// A DWORD value, or the default when the key or the value is missing or of another kind.
        /// </summary>
        int GetRegKeyInt(string subKeyPath, string name, int defaultValue);

        void DeleteValue(string subKeyPath, string name, bool throwOnMissingValue);

        /// <summary>
        /// The names of the key's subkeys, or null when the key is missing.
        /// </summary>
        string[] GetSubKeys(string subKeyPath);

        /// <summary>
        /// The key's values by name, or null when the key is missing.
        /// </summary>
        IReadOnlyDictionary<string, object> GetEnumeratedValues(string subKeyPath, ExceptionCheckBehavior behavior, ILog log = null);

        /// <summary>
        /// Opens the key, created when missing, with the options given (a volatile key is not kept across a reboot).
        /// </summary>
        RegistryKey CreateSubKey(string subKeyPath, bool writable, RegistryOptions options);

        /// <summary>
        /// Writes a DWORD value of the key, created when missing.
        /// </summary>
        void SetRegKeyInt(string subKeyPath, string name, int value);

        void DeleteSubKeyTree(string subKeyPath, bool throwOnMissingSubKey);
    }
}
