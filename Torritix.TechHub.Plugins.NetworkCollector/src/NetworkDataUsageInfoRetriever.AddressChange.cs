using System.Net;

namespace Torritix.TechHub.Plugins;

public partial class NetworkDataUsageInfoRetriever
{
    /// <summary>
    /// An adapter's addresses changed: the traffic events are matched to the adapters by their current addresses from
    /// then on.
    /// </summary>
    private void IPAddressChangedCallback(object? sender, EventArgs e)
    {
        Dictionary<IPAddress, AdapterInfo> adapters = GetAdapterInfo();
        lock (_lock)
        {
            _adapterIpToInfo.Clear();
            foreach (var adapter in adapters)
            {
                _adapterIpToInfo.Add(adapter.Key, adapter.Value);
            }
        }
    }
}
