using System.Text.Json;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Settings read from the JSON file settings.json in the agent's data directory: one object per
    /// section, named after the settings type (e.g. { "LogSettings": { "EnableRPCLogs": true } }).
    /// </summary>
    public class ApplicationSettings : IApplicationSettings
    {
        public ApplicationSettings(string directory)
        {
            FilePath = Path.Combine(directory ?? string.Empty, "settings.json");
        }

        public string FilePath { get; }

        public T GetSettings<T>() where T : class
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }

            using var document = JsonDocument.Parse(File.ReadAllText(FilePath));
            return document.RootElement.TryGetProperty(typeof(T).Name, out var section)
                ? section.Deserialize<T>()
                : null;
        }
    }
}
