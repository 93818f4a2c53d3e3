using System.Collections.Concurrent;
using System.ServiceProcess;

namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// Keeps what the service is told of user sessions: when each one logged on.
    /// </summary>
    public sealed class SessionInfoHelper
    {
        private readonly ConcurrentDictionary<int, SessionDeets> _sessions = new ConcurrentDictionary<int, SessionDeets>();

        public static SessionInfoHelper Instance { get; } = new SessionInfoHelper();

        public void OnSessionChange(SessionChangeDescription changeDescription)
        {
            switch (changeDescription.Reason)
            {
                case SessionChangeReason.SessionLogon:
                    _sessions[changeDescription.SessionId] = new SessionDeets(changeDescription.SessionId, DateTime.UtcNow);
                    break;
                case SessionChangeReason.SessionLogoff:
                    _sessions.TryRemove(changeDescription.SessionId, out _);
                    break;
            }
        }

        public SessionDeets GetSessionDeets(int sessionId) => _sessions.TryGetValue(sessionId, out var deets) ? deets : null;
    }
}
