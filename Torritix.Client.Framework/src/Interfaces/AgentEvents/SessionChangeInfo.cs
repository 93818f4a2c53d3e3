namespace Torritix.Client.Framework.Interfaces.AgentEvents
{
    /// <summary>
    /// A change of a user session: why it changed and which session.
    /// </summary>
    public class SessionChangeInfo
    {
        public SessionChangeInfo(SessionChangeEventType reason, int sessionId)
        {
            Reason = reason;
            SessionId = sessionId;
        }

        public SessionChangeEventType Reason { get; }

        public int SessionId { get; }
    }
}
