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
        OpenOrCreate = CreateIfMissing,
        /// <summary>
        /// Will fail if the table does not exist: the same as OpenExisting
        /// </summary>
        OpenOnly = OpenExisting,
        /// <summary>
        /// Opens the existing table or creates a new one, and fails on a mismatch: the same as CreateIfMissing
        /// </summary>
        CreateWithoutDrop = CreateIfMissing,
        /// <summary>
        /// Drops and recreates the table on a mismatch: the same as RecreateIfNecessary
        /// </summary>
        CreateAndDrop = RecreateIfNecessary,
        /// <summary>
        /// Opens the existing table or creates a new one: the same as CreateIfMissing
        /// </summary>
        OpenedOrCreated = CreateIfMissing,
        /// <summary>
        /// Opens the existing table or creates a new one: the same as CreateIfMissing
        /// </summary>
        OpenAlways = CreateIfMissing,
        /// <summary>
        /// Opens the existing table as it is, or creates it when missing: the same as CreateIfMissing
        /// </summary>
        OpenIfExists = CreateIfMissing,
        InitializeIfRequired = CreateIfMissing,
        /// <summary>
        /// Opens the existing table or creates a new one if it is missing: the same as CreateIfMissing
        /// </summary>
        CreateIfNeeded = CreateIfMissing
    }
}
