/*
 * Contract for producing the ordered list of policy adapters.
 */
using Torritix.Policy.Manager.Interfaces;
using System.Collections.Generic;

namespace Torritix.Policy.Manager.Common
{
    public interface IAdapterDiscovery
    {
        IList<IPolicyAdapter> GetAdapters();
    }
}
