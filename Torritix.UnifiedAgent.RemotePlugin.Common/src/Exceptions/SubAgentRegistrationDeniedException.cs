namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// A sub-agent's registration with the remote plugin manager was denied.
    /// </summary>
    public class SubAgentRegistrationDeniedException : Exception
    {
        public SubAgentRegistrationDeniedException(Guid agentId)
            : this(agentId, $"The registration of sub-agent {agentId} was denied.")
        {
        }

        public SubAgentRegistrationDeniedException(Guid agentId, string message)
            : base(message)
        {
            AgentId = agentId;
        }

        public Guid AgentId { get; }
    }
}
