/*
 * Root profile object; its telemetry section starts as a new instance, not null.
 */
namespace Torritix.DTM.ConfigurationManager.AppProfiles.Models
{
    public class AppConfigProfile
    {
        public TelemetryConfigProfile TelemetryConfigProfile { get; set; } = new TelemetryConfigProfile();
    }
}
