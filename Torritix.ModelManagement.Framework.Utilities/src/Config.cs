using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Torritix.Obviria.Configuration;

namespace Torritix.ModelManagement.Framework.Utilities
{
    /// <summary>
    /// Base of a class of persistent settings: each setting is one value of a JSON settings file,
    /// under the setting class's name and the setting's name, kept across restarts.
    /// </summary>
    public abstract class Config<TSelf> where TSelf : Config<TSelf>
    {
        private static readonly object _Lock = new object();

        /// <summary>
        /// The settings file, in the same folder as the telemetry error data.
        /// </summary>
        public static string SettingsFilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DPAIS", "Settings.json");

        /// <summary>
        /// Reads the setting, or the default where the file holds none.
        /// </summary>
        protected static ConfigValue<T> Get<T>(T defaultValue, string name)
        {
            lock (_Lock)
            {
                return ReadAll().TryGetValue(Key(name), out var token) ? token.ToObject<T>() : defaultValue;
            }
        }

        /// <summary>
        /// Writes the setting to the file.
        /// </summary>
        protected static void Set<T>(ConfigValue<T> value, string name)
        {
            lock (_Lock)
            {
                var all = ReadAll();
                all[Key(name)] = value == null || value.Value == null ? JValue.CreateNull() : JToken.FromObject(value.Value);
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
                File.WriteAllText(SettingsFilePath, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }

        private static string Key(string name) => typeof(TSelf).Name + "." + name;

        private static Dictionary<string, JToken> ReadAll()
        {
            if (!File.Exists(SettingsFilePath))
            {
                return new Dictionary<string, JToken>();
            }

            return JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(SettingsFilePath))
                   ?? new Dictionary<string, JToken>();
        }
    }
}
