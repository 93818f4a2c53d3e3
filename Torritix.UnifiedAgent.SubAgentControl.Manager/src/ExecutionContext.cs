/*
 * Two execution contexts, numbered from 1; GetSubAgentRegistrations filters registrations by this
 * value.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum ExecutionContext
    {
        LocalSystem = 1,
        CurrentUser = 2
    }
}
