using System.Threading;
using Microsoft;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using System;

    
    /// <summary>
    /// Per-agent operations take the registration Guid and return a bool result.
    /// </summary>
    public interface ISubAgentController : IDisposableObservable
    {

        /// <summary>
        /// Starts the SubAgent Control. The asynchronous nature of this method is used by the SubAgentManagers
        /// to start the sub-agents after the registrations have been successfully loaded. 
        /// </summary>
        /// <param name="cancellationToken">Used to cancel the process and subAgentManagers..</param>
        void Start( CancellationToken cancellationToken);

        void Stop();

        bool IsSubAgentRunning(Guid subAgentId);

        bool StartSubAgent(Guid subAgentId);

        bool StopSubAgent(Guid subAgentId);

        bool RestartSubAgent(Guid subAgentId);

        bool IsSubAgentRegistered(Guid subAgentId);
    }
}
