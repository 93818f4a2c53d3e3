namespace Torritix.DTM.ConfigurationManager.AppProfiles.Models
{
    /// <summary>
    /// Enum for ingestion type of an App or Default config profile.
    /// </summary>
    public enum IngestionType
    {
        /// <summary>
        /// Values are ordered, so Replacement is the default zero value.
        /// </summary>
        Replacement,
        Modification,
        NotSpecified = Replacement
    }
}
