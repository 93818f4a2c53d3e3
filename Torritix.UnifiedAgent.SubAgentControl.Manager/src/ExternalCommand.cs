/*
 * Commands numbered 1 to 4, carried by ExternalCommandReceived events; zero is not defined.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum ExternalCommand
    {
        Start = 1,

        Restart = 2,

        Stop = 3,

        StopAll = 4
    }
}
