/*
 * Startup groups carried by a registration, numbered 1 to 3; zero is undefined.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum StartupGroup
    {
        CoreServices = 1,

        ServiceProvider = 2,

        StandardAgent = 3,
    }
}
