namespace Torritix.Client.Framework.Interfaces.AgentEvents
{
    /// <summary>
    /// The power broadcast codes that Windows sends a service.
    /// </summary>
    public enum PowerBroadcastStatusChange
    {
        Suspend = 4,
        ResumeAutomatic = 18,
        ResumeSuspend = 7,
    }
}
