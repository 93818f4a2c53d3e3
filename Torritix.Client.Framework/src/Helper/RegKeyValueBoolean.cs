using Microsoft.Win32;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// A boolean kept in a registry value as a DWORD, nonzero for true.
    /// </summary>
    public class RegKeyValueBoolean
    {
        private readonly string _name;

        public RegKeyValueBoolean(string name)
        {
            _name = name;
        }

        public bool IsValueSet(RegistryKey key) => key?.GetValue(_name) != null;

        public bool IsTypeCorrect(RegistryKey key) => key?.GetValueKind(_name) == RegistryValueKind.DWord;

        public bool GetValue(RegistryKey key) => Common.RegistryHelper.GetRegKeyInt(key, _name, 0) != 0;
    }
}
