namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    public static class AgentDeetsExtensions
    {
        /// <summary>
        /// Session 0 is the services' session; in a user's session an elevated agent runs independently of
        /// the user, an unelevated one as the current user.
        /// </summary>
        public static SubAgentRunningMode GetRunningMode(this AgentDeets deets)
        {
            if (deets == null)
            {
                return SubAgentRunningMode.Unknown;
            }

            if (deets.SessionId == 0)
            {
                return SubAgentRunningMode.Service;
            }

            return deets.Elevated ? SubAgentRunningMode.UserModeIndependent : SubAgentRunningMode.UserModeCurrentSession;
        }

        /// <summary>
        /// Whether the agent's remote plugin manager is of the first release (1.0), whose clients did not
        /// report their process, session and elevation reliably.
        /// </summary>
        public static bool IsOriginalRelease(this AgentDeets deets) =>
            !Version.TryParse(deets?.RPMVersion, out var version) || version < new Version(1, 1);
    }
}
