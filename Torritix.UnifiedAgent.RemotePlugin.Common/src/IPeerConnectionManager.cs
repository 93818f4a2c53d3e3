using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// The connections of an agent to its peer agents, through which it gets interfaces of their plugins.
    /// </summary>
    public interface IPeerConnectionManager : IDisposable
    {
        event EventHandler<AgentDeets> PeerConnectedEvent;

        event EventHandler<AgentDeets> PeerDisconnectedEvent;

        event EventHandler<AgentDeets> PeerConnectFailedEvent;

        bool IsDisposed { get; }

        void PublishPlugin(PublishedPluginInfo pluginInfo, object plugin);

        Task RetrieveInterfaceAsync(Type interfaceType, PublishedPluginInfo pluginInfo);

        bool IsPeerConnected(AgentDeets peerDeets);

        void RequestConnectToPeer(AgentDeets peerDeets, CancellationToken cancellationToken);
    }
}
