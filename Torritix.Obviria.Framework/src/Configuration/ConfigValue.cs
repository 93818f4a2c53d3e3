using System;
using System.Globalization;
using Torritix.Obviria.FrameworkCore.Storage;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// One setting's value, read from the registry value that its path names, or its default where
    /// that value is missing. It converts to and from the plain value.
    /// </summary>
    public class ConfigValue<T>
    {
        public ConfigValue(T value)
        {
            Value = value;
        }

        public T Value { get; }

        /// <summary>
        /// Reads the registry value at the path (key, then value name) and converts it to T.
        /// </summary>
        public static ConfigValue<T> Read(string path, T defaultValue)
        {
            var stored = Registry.GetValue(path, null);
            if (stored == null)
            {
                return new ConfigValue<T>(defaultValue);
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return new ConfigValue<T>((T)Convert.ChangeType(stored, type, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the value to the registry value at the path.
        /// </summary>
        public static void Write(string path, ConfigValue<T> value)
        {
            Registry.SetValue(path, value == null || value.Value == null ? string.Empty : value.Value);
        }

        public static implicit operator T(ConfigValue<T> value) => value == null ? default : value.Value;

        public static implicit operator ConfigValue<T>(T value) => new ConfigValue<T>(value);

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }
}
