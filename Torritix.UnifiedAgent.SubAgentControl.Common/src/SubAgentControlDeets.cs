namespace Torritix.UnifiedAgent.SubAgentControl.Common
{
    /// <summary>
    /// A managed sub-agent: its registration id, the session that it runs in and its process id (-1 for none).
    /// </summary>
    public class SubAgentControlDeets
    {
        public Guid SubAgentId { get; set; }

        public int SessionId { get; set; }

        public int ProcessId { get; set; }

        public override string ToString() => $"SubAgent {SubAgentId}, session {SessionId}, process {ProcessId}";
    }
}
