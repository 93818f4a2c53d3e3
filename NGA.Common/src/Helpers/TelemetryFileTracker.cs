using Newtonsoft.Json.Linq;
using Torritix.Client.Framework.Common;

namespace NGA.Common.Helpers
{
    /// <summary>
    /// Reads the user's telemetry choice from the telemetry files that the out-of-box experience leaves: JSON files
    /// (*.json) in the telemetry folder, each with a boolean "TelemetryConsent". The newest file that holds the
    /// choice decides.
    /// </summary>
    public static class TelemetryFileTracker
    {
        /// <summary>
        /// The telemetry folder where none is given: Torritix\Telemetry in the common application data.
        /// </summary>
        public static string DefaultFolder { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "Telemetry");

        public static TelemetryParseResponse ParseTelemetryFiles(ILog log, string folder)
        {
            folder ??= DefaultFolder;
            if (!Directory.Exists(folder))
            {
                log?.Info($"{nameof(ParseTelemetryFiles)}: no telemetry folder {folder}");
                return TelemetryParseResponse.Unknown;
            }

            foreach (var file in new DirectoryInfo(folder).GetFiles("*.json").OrderByDescending(f => f.LastWriteTimeUtc))
            {
                try
                {
                    if (JObject.Parse(File.ReadAllText(file.FullName))["TelemetryConsent"] is JValue { Type: JTokenType.Boolean } consent)
                    {
                        return (bool)consent ? TelemetryParseResponse.Consent : TelemetryParseResponse.NoConsent;
                    }
                }
                catch (Exception e) when (e is IOException or UnauthorizedAccessException or Newtonsoft.Json.JsonException)
                {
                    log?.Error(e, $"{nameof(ParseTelemetryFiles)}: {file.FullName} could not be read");
                }
            }

            return TelemetryParseResponse.Unknown;
        }
    }
}
