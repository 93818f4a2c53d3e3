using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

using System.Collections.Concurrent;
using StreamJsonRpc;
using Torritix.Client.Framework.Common;
using Torritix.RPC.Transport;
using Torritix.RPC.Transport.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// Connects this agent to peer agents over their pipes (elevated or unelevated, as both ends are) and
    /// hands out the interfaces of published plugins: this agent's own plugins directly, a peer's through
    /// a JSON-RPC proxy on the connection to it. On its own peer pipes it serves the published interfaces
    /// of its plugins to the peers that connect, each method named after its plugin's id.
    /// </summary>
    public class PeerConnectionManager : IPeerConnectionManager
    {
        private readonly ILog _log;
        private readonly IClientTransportFactory _transportFactories;
        private readonly AgentDeets _myPeerDeets;
        private readonly TimeSpan _connectionTimeout;
        private readonly ConcurrentDictionary<Guid, (PublishedPluginInfo Info, object Plugin)> _localPlugins = new ConcurrentDictionary<Guid, (PublishedPluginInfo, object)>();
        private readonly ConcurrentDictionary<Guid, JsonRpc> _peers = new ConcurrentDictionary<Guid, JsonRpc>();
        private readonly List<PipeServer> _servers;

        public PeerConnectionManager(ILog logger, IClientTransportFactory transportFactories, AgentDeets myPeerDeets, TimeSpan connectionTimeout)
        {
            _log = logger;
            _transportFactories = transportFactories ?? throw new ArgumentNullException(nameof(transportFactories));
            _myPeerDeets = myPeerDeets ?? throw new ArgumentNullException(nameof(myPeerDeets));
            _connectionTimeout = connectionTimeout;
            _servers = new[] { myPeerDeets.PeerPipeName, myPeerDeets.PeerPipeNameUnelevated }.Select(name => new PipeServer(name, null, logger)).ToList();
            foreach (var server in _servers)
            {
                server.NewConnectionEvent += OnPeerConnection;
                server.Start();
            }
        }

        private static string MethodPrefix(Guid pluginId) => $"{pluginId:N}.";

        private void OnPeerConnection(object sender, ConnectionInfo connection)
        {
            var rpc = JsonRpcFactories.CreateManagementRpc(((IFullDuplex)connection.Stream).FullDuplexStream, _log, false);
            foreach (var (info, plugin) in _localPlugins.Values)
            {
                foreach (var type in info.GetExposedInterfaceTypes(out _, _log))
                {
                    rpc.AddLocalRpcTarget(type, plugin, new JsonRpcTargetOptions { MethodNameTransform = CommonMethodNameTransforms.Prepend(MethodPrefix(info.PluginId)) });
                }
            }

            rpc.StartListening();
        }

        public event EventHandler<AgentDeets> PeerConnectedEvent;

        public event EventHandler<AgentDeets> PeerDisconnectedEvent;

        public event EventHandler<AgentDeets> PeerConnectFailedEvent;

        public bool IsDisposed { get; private set; }

        public void PublishPlugin(PublishedPluginInfo pluginInfo, object plugin)
        {
            _localPlugins[pluginInfo.PluginId] = (pluginInfo, plugin);
        }

        public Task RetrieveInterfaceAsync(Type interfaceType, PublishedPluginInfo pluginInfo) => RetrieveAsync(interfaceType, pluginInfo);

        private Task<object> RetrieveAsync(Type interfaceType, PublishedPluginInfo pluginInfo)
        {
            if (pluginInfo.PublishingAgentInformation?.Id == _myPeerDeets.Id && _localPlugins.TryGetValue(pluginInfo.PluginId, out var local))
            {
                return Task.FromResult(local.Plugin);
            }

            if (pluginInfo.PublishingAgentInformation != null && _peers.TryGetValue(pluginInfo.PublishingAgentInformation.Id, out var rpc))
            {
                return Task.FromResult(rpc.Attach(interfaceType, new JsonRpcProxyOptions { MethodNameTransform = CommonMethodNameTransforms.Prepend(MethodPrefix(pluginInfo.PluginId)) }));
            }

            throw new PeerNotConnectedException(pluginInfo.PublishingAgentInformation?.Id ?? Guid.Empty, pluginInfo.PluginId);
        }

        public bool IsPeerConnected(AgentDeets peerDeets) => peerDeets != null && _peers.ContainsKey(peerDeets.Id);

        public void RequestConnectToPeer(AgentDeets peerDeets, CancellationToken cancellationToken)
        {
            ArgumentNullException.ThrowIfNull(peerDeets);
            if (IsPeerConnected(peerDeets))
            {
                return;
            }

            _ = Task.Run(async () =>
            {
                var pipeName = _myPeerDeets.Elevated && peerDeets.Elevated ? peerDeets.PeerPipeName : peerDeets.PeerPipeNameUnelevated;
                try
                {
                    var stream = await _transportFactories.ConnectAsync(pipeName, _connectionTimeout, cancellationToken).ConfigureAwait(false);
                    var rpc = JsonRpcFactories.CreateManagementRpc(stream.FullDuplexStream, _log, false);
                    rpc.Disconnected += (_, _) =>
                    {
                        if (_peers.TryRemove(peerDeets.Id, out _))
                        {
                            PeerDisconnectedEvent?.Invoke(this, peerDeets);
                        }
                    };
                    rpc.StartListening();
                    _peers[peerDeets.Id] = rpc;
                    _log?.Info($"Connected to peer {peerDeets.Name} on {pipeName}");
                    PeerConnectedEvent?.Invoke(this, peerDeets);
                }
                catch (Exception e)
                {
                    _log?.Warning(e, $"Connecting to peer {peerDeets.Name} on {pipeName} failed");
                    PeerConnectFailedEvent?.Invoke(this, peerDeets);
                }
            });
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            _servers.ForEach(s => s.Dispose());
            foreach (var rpc in _peers.Values)
            {
                rpc.Dispose();
            }

            _peers.Clear();
            _localPlugins.Clear();
            GC.SuppressFinalize(this);
        }
    }
}
