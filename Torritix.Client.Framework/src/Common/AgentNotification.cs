namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What an agent tells its plugins of its own run (<see cref="Interfaces.IAgent.AgentNotificationsEventHandler"/>).
    /// </summary>
    public enum AgentNotification
    {
        AgentLoaded,
        PluginsLoaded,
        /// <summary>The agent has started its plugins.</summary>
        AgentStarted,
        /// <summary>The agent has stopped its plugins.</summary>
        AgentStopped,
    }
}
