using Torritix.Client.Framework.Interfaces;

namespace Torritix.Client.Framework.Agent
{
    /// <summary>
    /// The agent that runs in this process, for code that is not handed one.
    /// </summary>
    public static class AgentInstance
    {
        public static IAgent Current { get; set; }
    }
}
