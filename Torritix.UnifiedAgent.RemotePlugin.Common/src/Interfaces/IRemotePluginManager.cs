using Torritix.UnifiedAgent.RemotePlugin.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// The remote plugin manager plugin, as other plugins of its agent find it.
    /// </summary>
    public interface IRemotePluginManager : IEcosystemManagement, IDisposable
    {
        event EventHandler RpcSystemAvailableEvent;

        event EventHandler RpcSystemUnavailableEvent;

        event EventHandler<PublishedPluginInfo> RemotePluginPublishedEvent;

        event EventHandler<PublishedPluginInfo> RemotePluginLostEvent;

        event EventHandler<AgentDeets> PeerConnectedEvent;

        event EventHandler<AgentDeets> PeerDisconnectedEvent;

        event EventHandler<AgentDeets> PeerConnectFailedEvent;

        bool RpcSystemAvailable { get; }

        ValueTask<object> GetInterfaceAsync(Type interfaceType, PublishedPluginInfo pluginInfo);

        ValueTask<PublishedPluginInfo> GetPluginInfoAsync(Guid pluginId);

        ValueTask<List<PublishedPluginInfo>> GetPluginInfoAsync(Type interfaceType);

        ValueTask<bool> IsPluginAvailableAsync(Guid pluginId);

        ValueTask<bool> IsPluginAvailableAsync(Type interfaceType);

        bool IsPeerConnected(AgentDeets peerDeets);

        void RequestConnectToPeer(AgentDeets peerDeets, CancellationToken cancellationToken);
    }
}
