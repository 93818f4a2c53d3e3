namespace Torritix.TechHub.Common.PluginInterfaces.DataManager;

/// <summary>
/// Maintains a single data store across components that need it.
/// </summary>
public interface IDataStoreProvider
{
    /// <summary>
    /// Gets the DataStore of interest.
    /// </summary>
    IDataStore DataStore { get; }

    /// <summary>
    /// Gets a value indicating whether the underlying data store will be, or already has been, a brand new data store.
    /// </summary>
    bool IsNewDataStore { get; }
}
