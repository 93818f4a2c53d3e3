/*
 * Telemetry profile models, in which a profile holds a header that is filled in with defaults when
 * created.
 */
namespace Torritix.DTM.ConfigurationManager.AppProfiles.Models
{
    public class TelemetryConfigProfile
    {
        public TelemetryConfigProfileHeader Header { get; set; } = new TelemetryConfigProfileHeader();
    }

    public class TelemetryConfigProfileHeader
    {
        /// <summary>
        /// Unset, this reads as AppConfigProfile, the enum's zero value, which CustomConfigProfile
        /// shares.
        /// </summary>
        public ConfigProfileType ConfigProfileType { get; set; }

        /// <summary>
        /// default! silences the nullable warning, but the value stays null until something assigns
        /// it.
        /// </summary>
        public TechHub.Common.ClientInformation ClientInformation { get; set; } = default!;

        public Version SchemaVersion { get; set; } = TechHub.Sdk.Common.CommonValues.Version1;

        public AppConfigProfileAttributes ProfileAttributes { get; set; } = new AppConfigProfileAttributes();
    }
}
