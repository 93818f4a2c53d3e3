namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// Defines what behavior is adopted by the store when opening or creating a table
    /// </summary>
    public enum CreationDisposition
    {
        /// <summary>
        /// Will fail if the table does not exist
        /// </summary>
        OpenExisting = 1,
        /// <summary>
        /// Opens the existing table or creates a new one if it is missing
        /// </summary>
        CreateIfMissing,
        /// <summary>
        /// Will delete and recreate the table if the version/name/schema does not match the existing table
        /// </summary>
        RecreateIfNecessary,
        /// <summary>
        /// Opens the existing table or creates a new one if it is missing: the same as CreateIfMissing
        /// </summary>
        OpenOrCreate = CreateIfMissing
    }
}
