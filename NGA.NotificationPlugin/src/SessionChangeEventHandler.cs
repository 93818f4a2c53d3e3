using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using System;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Ends a user's operation queue when the user logs off, so the next session starts it afresh.
    /// </summary>
    internal class SessionChangeEventHandler
    {
        private IStopSession StopSession { get; }

        private ILog Log { get; }

        private Func<uint, string> GetSidForSessionIdFunc { get; }

        public SessionChangeEventHandler(IStopSession stopSession, ILog log, Func<uint, string> getSidForSessionIdFunc)
        {
            StopSession = stopSession;
            Log = log;
            GetSidForSessionIdFunc = getSidForSessionIdFunc;
        }

        public void OnSessionChangeEvent(object sender, EventManagerArgs e)
        {
            Log.Info($"{nameof(OnSessionChangeEvent)} started");
            try
            {
                if (e is not SessionChangeEventArgs args || args.Description.Reason != SessionChangeEventType.SessionLogoff)
                {
                    return;
                }

                var sid = GetSidForSessionIdFunc((uint)args.Description.SessionId);
                if (string.IsNullOrWhiteSpace(sid))
                {
                    Log.Warning($"{nameof(OnSessionChangeEvent)}: no user for session {args.Description.SessionId}");
                    return;
                }

                StopSession.StopSession(sid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"{nameof(OnSessionChangeEvent)} failed: " + ex.Message);
            }
        }
    }
}
