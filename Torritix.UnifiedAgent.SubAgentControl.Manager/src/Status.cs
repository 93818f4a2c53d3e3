/*
 * Status values with Unknown as zero, so a default Status reads as Unknown.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    public enum Status
    {
        Unknown = 0,

        Starting,

        Running,

        Stopping,

        Stopped,

        Error
    }
}
