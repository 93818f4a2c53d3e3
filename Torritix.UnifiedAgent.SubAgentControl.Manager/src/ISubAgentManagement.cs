/*
 * Services a SubAgentLifecycleManagement calls back into: reporting that it started or stopped,
 * asking for a stop, and requesting a refreshed registration, which may come back null. It also
 * exposes read-only session counts, certificate store settings and registry access.
 */
#nullable enable
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    internal interface ISubAgentManagement
    {
        int CurrentActiveUserSessionId { get; }

        int ActiveUserSessionCount { get; }

        CertificateStoreSettings CertificateStoreSettings { get; }
        
        IRegistryWrapper RegistryWrapper { get; }

        void RequestSubAgentStop(SubAgentLifecycleManagement requestingSubAgent);

        void SubAgentStarted(SubAgentLifecycleManagement startedSubAgent);

        void SubAgentStopped(SubAgentLifecycleManagement stoppedAgent);

        ISubAgentRegistrationInfo? UpdateRegistration(SubAgentLifecycleManagement updateRequestingAgent);

    }
}
