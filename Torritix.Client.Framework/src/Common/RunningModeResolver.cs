namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Tells an agent's running mode from its elevation.
    /// </summary>
    public class RunningModeResolver
    {
        /// <summary>
        /// <see cref="RunningMode.Device"/> when the agent runs elevated, else <see cref="RunningMode.User"/>.
        /// </summary>
        public RunningMode Resolve(IAgentConfig agentConfig, bool isElevated)
        {
            return isElevated ? RunningMode.Device : RunningMode.User;
        }
    }
}
