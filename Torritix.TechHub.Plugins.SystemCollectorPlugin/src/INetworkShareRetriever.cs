/*
 * Declares one method that returns the collected network shares as NetworkShareInfoEx items.
 */
namespace Torritix.TechHub.Plugins
{
    using System.Collections.Generic;

    /// <summary>
    /// INetworkShareRetriever.
    /// </summary>
    public interface INetworkShareRetriever
    {
        IEnumerable<NetworkShareInfoEx> GetAllNetworkShareInfo();
    }
}
