namespace Torritix.UnifiedAgent.RemotePlugin.Common.PluginRegistrations
{
    /// <summary>
    /// The executables under which agents and their plugins are registered with the remote plugin manager.
    /// </summary>
    public interface IRPMRegistrations
    {
        bool GetAgentExecutablePath(Guid agentId, out string executablePath);

        bool GetPluginExecutablePath(Guid agentId, Guid pluginId, out string executablePath);
    }
}
