namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// A sub-agent's remote plugin manager is newer than the one that it registers with.
    /// </summary>
    public class IncompatibleSubagentRegistrationException : Exception
    {
        public IncompatibleSubagentRegistrationException(Guid agentId, string agentVersion, string managerFileVersion, string managerVersion)
            : base($"Sub-agent {agentId} with remote plugin manager v{agentVersion} cannot register with v{managerVersion} (file version {managerFileVersion}).")
        {
            AgentId = agentId;
            AgentVersion = agentVersion;
            ManagerVersion = managerVersion;
        }

        public Guid AgentId { get; }

        public string AgentVersion { get; }

        public string ManagerVersion { get; }
    }
}
