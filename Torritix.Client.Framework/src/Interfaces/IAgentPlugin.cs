using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// A plugin that an agent creates with its <see cref="IAgent"/> and starts and stops.
    /// </summary>
    public interface IAgentPlugin : IFrameworkPlugin
    {
        // A plugin may implement these as IAgentPlugin members; the agent calls them through
        // IFrameworkPlugin.
        new AgentPluginInfo GetAgentPluginInfo();

        new void OnStartPlugin();

        new void OnStopPlugin();

        AgentPluginInfo IFrameworkPlugin.GetAgentPluginInfo() => GetAgentPluginInfo();

        void IFrameworkPlugin.OnStartPlugin() => OnStartPlugin();

        void IFrameworkPlugin.OnStopPlugin() => OnStopPlugin();
    }
}
