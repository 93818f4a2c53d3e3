namespace Torritix.TechHub.Plugins;

/// <summary>
/// Defines methods for retrieving information about Wireless Wide Area Network (WWAN) devices.
/// </summary>
public interface IWWANRetriever
{
    /// <summary>
    /// Retrieves a list of information for all available WWAN interfaces.
    /// </summary>
    /// <returns>A list of <see cref="WWANDataEx"/> objects.</returns>
    List<WWANDataEx> GetAllWWANData();
}
