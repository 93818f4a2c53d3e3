using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Counts the traffic of each application on each adapter while it is activated.
/// </summary>
public interface INetworkDataUsageInfoRetriever
{
    void Activate();

    void Deactivate();

    List<NetworkDataUsageInfo> GetAllNetworkDataUsage();
}
