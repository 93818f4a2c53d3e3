/*
 * Flags enum where AllowedAll sets both the start and stop bits, and NotAllowed sets neither.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using System;

    [Flags]
    public enum AllowedApiCommands
    {
        NotAllowed = 0,

        AllowedStart = 1,

        AllowedStop = 2,

        AllowedAll = AllowedStop | AllowedStart
    }
}
