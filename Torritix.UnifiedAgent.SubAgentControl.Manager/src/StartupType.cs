/*
 * Startup types carried by a registration, numbered 1 to 3; zero is undefined.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum StartupType
    {
        Delayed = 1,

        Manual = 2,

        Auto = 3,
    }
}
