namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// An agent as its peers know it: its id and name, the pipes that it listens on, its process and
    /// session, and whether it runs elevated.
    /// </summary>
    public class AgentDeets
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string PeerPipeName { get; set; }

        public string PeerPipeNameUnelevated { get; set; }

        public int ProcessId { get; set; }

        public int SessionId { get; set; }

        public bool Elevated { get; set; }

        public string RPMVersion { get; set; }

        /// <summary>
        /// Whether the sub-agents that wait for the ecosystem start once this agent has registered.
        /// </summary>
        public bool TriggerEcosystemOnStart { get; set; }

        public override string ToString() =>
            $"Agent {Name} ({Id}), process {ProcessId}, session {SessionId}, elevated {Elevated}, pipes {PeerPipeName} / {PeerPipeNameUnelevated}, version {RPMVersion}";
    }
}
