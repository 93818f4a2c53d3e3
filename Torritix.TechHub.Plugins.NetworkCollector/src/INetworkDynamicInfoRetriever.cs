namespace Torritix.TechHub.Plugins;

/// <summary>
/// Reads the live state of the network adapters.
/// </summary>
public interface INetworkDynamicInfoRetriever
{
    List<NetworkDynamicDataEx> GetNetworkDynamicInfo();
}
