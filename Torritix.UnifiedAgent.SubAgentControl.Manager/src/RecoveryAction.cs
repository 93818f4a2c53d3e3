/*
 * Recovery choices carried by a registration, numbered from 1; zero is undefined.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum RecoveryAction
    {
        NoAction = 1,

        Restart = 2
    }
}
