namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// How an agent runs: as a service in session 0, elevated in a user's session, or as the user.
    /// </summary>
    public enum SubAgentRunningMode
    {
        Unknown,

        Service,

        UserModeIndependent,

        UserModeCurrentSession,
    }
}
