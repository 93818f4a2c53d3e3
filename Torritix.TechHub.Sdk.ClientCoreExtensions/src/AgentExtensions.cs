namespace Torritix.TechHub.Sdk.ClientCoreExtensions;

using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces;

/// <summary>
/// Extension method to improve IAgent functionality.
/// </summary>
public static class AgentExtensions
{
    /// <summary>
    /// Start the agent.
    /// </summary>
    /// <param name="agent"></param>
    public static void Start(this Agent agent)
    {
        // Set before the thread starts so code running on it can find the current host.
        AgentInstance.Current = agent;
        agent.StartThread();
    }

    /// <summary>
    /// Stop the agent. Used in the main thread to send Stop event to the agent.
    /// </summary>
    /// <param name="agent"></param>
    public static void Stop(this Agent agent)
    {
        agent.StopThread();
    }
}
