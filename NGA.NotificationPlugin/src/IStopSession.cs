/*
 * Contract for stopping the session identified by a sid string.
 */
namespace NGA.NotificationPlugin
{
    internal interface IStopSession
    {
        void StopSession(string sid);
    }
}
