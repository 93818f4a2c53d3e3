namespace Torritix.TechHub.Plugins;

/// <summary>
/// Defines methods for retrieving dynamic information about Wireless Wide Area Network (WWAN) devices.
/// </summary>
public interface IWWANDynamicDataRetriever
{
    /// <summary>
    /// Retrieves a list of dynamic information for all available WWAN interfaces.
    /// </summary>
    /// <returns>A list of <see cref="WWANDynamicDataEx"/> objects.</returns>
    List<WWANDynamicDataEx> GetAllWWANDynamicData();
}
