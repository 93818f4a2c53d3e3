namespace Torritix.UnifiedAgent.SubAgentControl.Common
{
    /// <summary>
    /// Starts, stops and restarts the registered sub-agents (elevated callers): the requesting sub-agent
    /// names the target, whose registration must allow the command.
    /// </summary>
    public interface ISubAgentControlManagement
    {
        Task<bool> StartSubAgentAsync(Guid requestingSubAgentId, Guid targetSubAgentId);

        Task<bool> StopSubAgentAsync(Guid requestingSubAgentId, Guid targetSubAgentId);

        Task<bool> RestartSubAgentAsync(Guid requestingSubAgentId, Guid targetSubAgentId);
    }
}
