namespace Torritix.Client.Framework.Common
{
    public interface IFrameworkPlugin
    {
        AgentPluginInfo GetAgentPluginInfo();

        void OnStartPlugin();

        void OnStopPlugin();
    }
}
