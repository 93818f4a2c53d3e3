namespace Torritix.UnifiedAgent.SubAgentControl.Common
{
    /// <summary>
    /// What the sub-agent control manager knows of the sub-agents that it manages, and when they start or stop.
    /// </summary>
    public interface ISubAgentControlInfo
    {
        event EventHandler<Guid> SubAgentStarted;

        event EventHandler<Guid> SubAgentStopped;

        event EventHandler<SubAgentControlDeets> SubAgentStartedNotification;

        event EventHandler<SubAgentControlDeets> SubAgentStoppedNotification;

        Task<bool> IsSubAgentRunningAsync(Guid subAgentId);

        Task<bool> IsSubAgentRegisteredAsync(Guid targetSubAgentId);

        Task<SubAgentControlDeets> GetSubAgentInfoAsync(Guid subAgentId);
    }
}
