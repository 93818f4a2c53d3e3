using Microsoft.Win32;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The registry hives, behind interfaces that callers can substitute.
    /// </summary>
    public static class RegistryWrapper
    {
        public static IRegistryLocalMachine LocalMachine { get; } = new LocalMachineRegistry();

        private sealed class LocalMachineRegistry : IRegistryLocalMachine
        {
            public string Hive => "HKEY_LOCAL_MACHINE";

            public bool SubKeyExists(string subKeyPath)
            {
                using var key = Registry.LocalMachine.OpenSubKey(subKeyPath);
                return key != null;
            }

            public RegistryKey CreateSubKey(string subKeyPath) => Registry.LocalMachine.CreateSubKey(subKeyPath);

            public RegistryKey OpenSubKey(string subKeyPath, bool writable) => Registry.LocalMachine.OpenSubKey(subKeyPath, writable);

            public RegistryKey CreateSubKey(string subKeyPath, bool writable, RegistryOptions options) =>
                Registry.LocalMachine.CreateSubKey(subKeyPath, writable, options);

            public void SetRegKeyInt(string subKeyPath, string name, int value)
            {
                using var key = Registry.LocalMachine.CreateSubKey(subKeyPath);
                key.SetValue(name, value, RegistryValueKind.DWord);
            }

            public void DeleteSubKeyTree(string subKeyPath, bool throwOnMissingSubKey) =>
                Registry.LocalMachine.DeleteSubKeyTree(subKeyPath, throwOnMissingSubKey);

            public void SetRegKeyString(string subKeyPath, string name, string value)
            {
                using var key = Registry.LocalMachine.CreateSubKey(subKeyPath);
                key.SetValue(name, value, RegistryValueKind.String);
            }

            public int GetRegKeyInt(string subKeyPath, string name, int defaultValue)
            {
                using var key = Registry.LocalMachine.OpenSubKey(subKeyPath);
                return key?.GetValue(name) is int value ? value : defaultValue;
            }

            public void DeleteValue(string subKeyPath, string name, bool throwOnMissingValue)
            {
                using var key = Registry.LocalMachine.OpenSubKey(subKeyPath, true);
                if (key == null)
                {
                    if (throwOnMissingValue)
                    {
                        throw new ArgumentException($"The key {subKeyPath} does not exist", nameof(subKeyPath));
                    }

                    return;
                }

                key.DeleteValue(name, throwOnMissingValue);
            }

            public string[] GetSubKeys(string subKeyPath)
            {
                using var key = Registry.LocalMachine.OpenSubKey(subKeyPath);
                return key?.GetSubKeyNames();
            }

            public IReadOnlyDictionary<string, object> GetEnumeratedValues(string subKeyPath, ExceptionCheckBehavior behavior, ILog log = null)
            {
                using var key = Registry.LocalMachine.OpenSubKey(subKeyPath);
                if (key == null)
                {
                    return null;
                }

                var values = new Dictionary<string, object>();
                foreach (var name in key.GetValueNames())
                {
                    try
                    {
                        values[name] = key.GetValue(name);
                    }
                    catch (Exception e) when (behavior == ExceptionCheckBehavior.SuppressValueError)
                    {
                        log?.Error(e, $"The registry value {name} of {subKeyPath} could not be read");
                    }
                }

                return values;
            }
        }
    }
}
