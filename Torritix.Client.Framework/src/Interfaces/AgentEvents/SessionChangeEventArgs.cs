using System.ServiceProcess;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces.AgentEvents
{
    /// <summary>
    /// Raised on the agent's session change event when the service is told of a session change.
    /// </summary>
    public class SessionChangeEventArgs : EventManagerArgs
    {
        public const string SessionChangeEventId = "{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}";

        public SessionChangeEventArgs(SessionChangeDescription description) : base(SessionChangeEventId)
        {
            Description = new SessionChangeInfo((SessionChangeEventType)description.Reason, description.SessionId);
        }

        public SessionChangeInfo Description { get; }
    }
}
