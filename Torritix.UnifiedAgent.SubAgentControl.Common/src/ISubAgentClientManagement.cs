using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces.AgentEvents;

namespace Torritix.UnifiedAgent.SubAgentControl.Common
{
    /// <summary>
    /// What a managed sub-agent listens to: the stop requests for it, and the service's session, power and
    /// shutdown events handed on.
    /// </summary>
    public interface ISubAgentClientManagement
    {
        event EventHandler<StopEventArgs> SacmStopEvent;

        event EventHandler<SubAgentControlDeets> SacmStopRequestedEvent;

        event EventHandler<PowerBroadcastEventArgs> PowerBroadcastEvent;

        event EventHandler<SessionChangeEventArgs> SessionChangeEvent;

        event EventHandler<EventManagerArgs> ShutdownEvent;

        Task<bool> IsRunningAsync(Guid subAgentId);
    }
}
