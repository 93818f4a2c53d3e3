using Torritix.UnifiedAgent.RemotePlugin.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// What the remote plugin manager offers a connected client agent over JSON-RPC.
    /// </summary>
    public interface IRemoteManagement
    {
        event EventHandler<PublishedPluginInfo> PluginPublishedEvent;

        event EventHandler<PublishedPluginInfo> PluginLostEvent;

        Task RegisterSubAgentAsync(AgentDeets info);

        Task ReadyForEventsAsync();

        Task RegisterPluginAsync(PublishedPluginInfo pluginInfo);

        ValueTask<bool> IsPluginAvailableAsync(Guid pluginId);

        ValueTask<bool> IsPluginAvailableByTypeAsync(string interfaceType);

        ValueTask<PublishedPluginInfo> GetPluginInfoAsync(Guid pluginId);

        ValueTask<List<PublishedPluginInfo>> GetPluginInfoByTypeAsync(string interfaceType);

        Task KeepAliveAsync();
    }
}
