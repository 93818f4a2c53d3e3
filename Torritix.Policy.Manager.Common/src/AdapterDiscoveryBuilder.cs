/*
 * Builds a new AdapterDiscovery on each Create call, using the agent's plugin manager, a new
 * HierarchyByCategory as the fallback ordering, and a logger created by the agent.
 */
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Policy.Manager.Common
{
    public class AdapterDiscoveryBuilder : IAdapterDiscoveryBuilder
    {
        private readonly IAgent _Agent;
        public AdapterDiscoveryBuilder(IAgent agent)
        {
            _Agent = agent;
        }

        public IAdapterDiscovery Create()
        {
            return new AdapterDiscovery(_Agent.PluginManager, new HierarchyByCategory(), _Agent.CreateLogger("PolAdapterDisc", typeof(AdapterDiscovery)));
        }
    }
}
