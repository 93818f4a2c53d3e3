using Torritix.UnifiedAgent.RemotePlugin.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// The plugins published across the agents: find them, publish one and get an interface of one.
    /// </summary>
    public interface IPluginManagement : IDisposable
    {
        event EventHandler RpcSystemAvailableEvent;

        event EventHandler RpcSystemUnavailableEvent;

        event EventHandler<PublishedPluginInfo> RemotePluginPublishedEvent;

        event EventHandler<PublishedPluginInfo> RemotePluginLostEvent;

        event EventHandler<AgentDeets> PeerConnectedEvent;

        event EventHandler<AgentDeets> PeerDisconnectedEvent;

        event EventHandler<AgentDeets> PeerConnectFailedEvent;

        bool RpcSystemAvailable { get; }

        ValueTask<bool> IsPluginAvailableAsync(Guid pluginId);

        ValueTask<bool> IsPluginAvailableAsync(Type interfaceType);

        ValueTask<PublishedPluginInfo> GetPluginInfoAsync(Guid pluginId);

        ValueTask<List<PublishedPluginInfo>> GetPluginInfoAsync(Type interfaceType);

        ValueTask PublishPluginAsync(PublishedPluginInfo pluginInfo, object plugin);

        ValueTask<object> GetInterfaceAsync(Type interfaceType, PublishedPluginInfo pluginInfo);

        bool IsPeerConnected(AgentDeets peerDeets);

        void RequestConnectToPeer(AgentDeets peerDeets, CancellationToken cancellationToken);
    }
}
