/*
 * Four process search scopes with implicit values; AllSessions is zero.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum ProcessSearchOptions
    {
        AllSessions,
        CurrentUserSession,
        Session0,
        NonSession0,
    }
}
