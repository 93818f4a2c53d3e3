using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces.AgentEvents
{
    /// <summary>
    /// Raised on the agent's power broadcast event when the machine suspends or resumes.
    /// </summary>
    public class PowerBroadcastEventArgs : EventManagerArgs
    {
        public const string PowerBroadcastEventId = "{0C8444C4-22DF-4C24-86DE-0198B828DEEF}";

        public PowerBroadcastEventArgs(PowerBroadcastStatusChange status) : base(PowerBroadcastEventId)
        {
            Status = status;
        }

        public PowerBroadcastStatusChange Status { get; }
    }
}
