namespace Torritix.Client.Framework.Interfaces.AgentEvents
{
    /// <summary>
    /// The agent's session change event, raised with <see cref="SessionChangeEventArgs"/> under
    /// <see cref="SessionChangeEventArgs.SessionChangeEventId"/>.
    /// </summary>
    public static class SessionChangeEvent
    {
    }
}
