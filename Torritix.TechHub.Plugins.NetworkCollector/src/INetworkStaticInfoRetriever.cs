namespace Torritix.TechHub.Plugins;

/// <summary>
/// Reads the fixed settings of the network adapters.
/// </summary>
public interface INetworkStaticInfoRetriever
{
    List<NetworkStaticDataEx> GetAllNetworkStaticInfo();
}
