/*
 * Profile attributes whose defaults give an unset instance an empty name, the Version1 version,
 * NotSpecified ingestion and no description.
 */
using Torritix.TechHub.Sdk.Common;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Models
{
    public class AppConfigProfileAttributes
    {
        public string Name { get; set; } = string.Empty;
        public System.Version Version { get; set; } = CommonValues.Version1;
        public IngestionType IngestionType { get; set; } = IngestionType.NotSpecified;
        public string? Description { get; set; }
    }
}
