namespace Torritix.Client.Framework.Interfaces.AgentEvents
{
    /// <summary>
    /// Why a user session changed: the Windows session change codes that the service is told of,
    /// with the same values, and the disconnect and end of a session as an agent of that session
    /// sees them.
    /// </summary>
    public enum SessionChangeEventType
    {
        ConsoleConnect = 1,
        ConsoleDisconnect = 2,
        RemoteConnect = 3,
        RemoteDisconnect = 4,
        SessionLogon = 5,
        SessionLogoff = 6,
        SessionLock = 7,
        SessionUnlock = 8,
        SessionRemoteControl = 9,
        SessionDisconnect = 10,
        SessionTerminated = 11,
    }
}
