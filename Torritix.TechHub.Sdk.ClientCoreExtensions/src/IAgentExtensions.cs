namespace Torritix.TechHub.Sdk.ClientCoreExtensions
{
    using Torritix.Client.Framework.Agent;
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Interfaces;

    /// <summary>
    /// Extension method to improve IAgent functionality.
    /// </summary>
    public static class IAgentExtensions
    {
        /// <summary>
        /// Start the agent. Will block until it stops.
        /// </summary>
        /// <param name="agent"></param>
        public static void Run(this IAgent agent)
        {
            // Set before blocking, because RunAndBlock does not return until the host stops.
            AgentInstance.Current = agent;
            agent.RunAndBlock();
        }

        /// <summary>
        /// Make the agent exit when current process is about to shutdown.
        /// </summary>
        /// <param name="agent"></param>
        public static void RegisterForShutdown(this IAgent agent)
        {
            // This GUID names the process-shutdown event; the handler stops the host so Run can
            // return.
            agent.RegisterForEvent("{C6A8D545-C650-4833-AEE1-354CD8F89116}", (s, e) =>
            {
                agent.StopAgent();
            });
        }
    }
}
