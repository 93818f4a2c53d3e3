using Torritix.TechHub.Datatypes;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// In SecurityProductRetriever, null means a query failed and an empty sequence means no
    /// product of that type is registered.
    /// </summary>
    public interface ISecurityProductRetriever
    {
        /// <summary>
        /// Get all security products
        /// </summary>
        IEnumerable<SecurityProductInfoEx>? GetAllSecurityProductsInfo();

        /// <summary>
        /// Get Firewall security product
        /// </summary>
        IEnumerable<SecurityProductInfoEx>? GetFirewallInfo();

        /// <summary>
        /// Get Antivirus security product
        /// </summary>
        IEnumerable<SecurityProductInfoEx>? GetAntiVirusInfo();

        /// <summary>
        /// Get Anti-spyware security product
        /// </summary>
        IEnumerable<SecurityProductInfoEx>? GetSpywareInfo();
    }
}
