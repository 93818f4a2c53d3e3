// Stand-in for System.ServiceProcess.SessionChangeDescription, which the Windows service control
// manager hands to a service on a session change.
namespace System.ServiceProcess
{
    public readonly struct SessionChangeDescription
    {
        public SessionChangeDescription(SessionChangeReason reason, int sessionId)
        {
            Reason = reason;
            SessionId = sessionId;
        }

        public SessionChangeReason Reason { get; }

        public int SessionId { get; }
    }
}
