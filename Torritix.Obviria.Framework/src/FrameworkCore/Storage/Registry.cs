namespace Torritix.Obviria.FrameworkCore.Storage
{
    /// <summary>
    /// Reads and writes registry values named by one path: the full key name, a backslash, then the
    /// value name (HKEY_LOCAL_MACHINE\SOFTWARE\X\Name).
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// The value, or the default where the key or the value is missing.
        /// </summary>
        public static object GetValue(string path, object defaultValue)
        {
            var separator = path.LastIndexOf('\\');
            return Microsoft.Win32.Registry.GetValue(path.Substring(0, separator), path.Substring(separator + 1), defaultValue) ?? defaultValue;
        }

        /// <summary>
        /// Writes the value, creating its key where it is missing.
        /// </summary>
        public static void SetValue(string path, object value)
        {
            var separator = path.LastIndexOf('\\');
            Microsoft.Win32.Registry.SetValue(path.Substring(0, separator), path.Substring(separator + 1), value);
        }
    }
}
