namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// The agent that publishes a plugin is neither this one nor a connected peer.
    /// </summary>
    public class PeerNotConnectedException : Exception
    {
        public PeerNotConnectedException(Guid agentId, Guid pluginId)
            : base($"The agent {agentId} that publishes plugin {pluginId} is not connected.")
        {
            AgentId = agentId;
        }

        public Guid AgentId { get; }
    }
}
