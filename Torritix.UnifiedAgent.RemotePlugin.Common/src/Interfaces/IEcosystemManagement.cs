using Torritix.UnifiedAgent.RemotePlugin.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// The agents of the ecosystem: raised when a new client agent has registered.
    /// </summary>
    public interface IEcosystemManagement
    {
        event EventHandler<AgentDeets> NewClientRegisteredEvent;
    }
}
