using System.Diagnostics;

namespace Torritix.Client.Framework.Common.Interfaces
{
    /// <summary>
    /// The caller of a published interface. A call made inside the agent's own process has this
    /// process as its caller.
    /// </summary>
    public class CallerContext : ICallerContext
    {
        public CallerContext(string clientName, Guid agentId, int? sessionId, int processId)
        {
            ClientName = clientName;
            AgentId = agentId;
            SessionId = sessionId;
            ProcessId = processId;
        }

        public string ClientName { get; }

        public Guid AgentId { get; }

        public int? SessionId { get; }

        public int ProcessId { get; }

        /// <summary>
        /// This process as the caller.
        /// </summary>
        public static CallerContext Local(Guid agentId)
        {
            using var process = Process.GetCurrentProcess();
            return new CallerContext(process.ProcessName, agentId, process.SessionId, process.Id);
        }
    }
}
