using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using StreamJsonRpc;
using Microsoft;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.Client.Framework.Common;
using Torritix.RPC.Transport.Interfaces;
using Torritix.RPC.Transport;

namespace Torritix.UnifiedAgent.RemotePlugin.Manager
{
    /// <summary>
    /// Serves one connected client over JSON-RPC and exposes IRemoteManagement under a prefixed
    /// method name. It is torn down when the client disconnects.
    /// </summary>
    internal class ClientInstance : IRemoteManagement, IDisposableObservable, IDisposable
    {
        private readonly JsonRpc _Rpc;
        private readonly ConnectionInfo _ConnectionInfo;
        private readonly bool _IsElevated;
        private CancellationTokenSource? _RetryCancellationTokenSource;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IClientManagement _ClientManagement;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ILog? _Logger;

        // In some RPC transports (e.g. Pipes), this is the same as TransportStream, but others implement indirection to a different Stream used by the internal RPC system.
        public readonly Stream PeerStream;

        // Used to for endpoint validation to ensure to the manager realizes there is a duplicent connection coming in prior to the unsafe sw update check
        public readonly string ExecutablePath;

        public bool IsRegistered { get; private set; }

        public AgentDeets AgentDeets { get; private set; }

        public ClientInstance(ConnectionInfo connectionInfo, bool elevatedConnection, IClientManagement clientManagement, ILog logger)
        {
            Requires.NotNull(connectionInfo, nameof(connectionInfo));
            Requires.NotNull(clientManagement, nameof(clientManagement));
            _ConnectionInfo = connectionInfo;
            _ClientManagement = clientManagement;
            _Logger = logger;
            // The connection must carry an IPipeTransportContext and an IFullDuplex stream; both
            // casts assume this.
            var pipeTransportContext = (connectionInfo.TransportContext as IPipeTransportContext);
            ExecutablePath = pipeTransportContext!.ExecutablePath;
            _IsElevated = elevatedConnection;
            var fd = (IFullDuplex)(connectionInfo.Stream);

            _Rpc = JsonRpcFactories.CreateManagementRpc(fd.FullDuplexStream, _Logger, false);
            // In the event a client disconnects the JsonRpc will be disposed causing the remote handle to become unusable, additionally expensive calls may be made.
            // By monitoring the disconnect event the Management can cleanup state and participate in the server's Dispose convention. 
            _Rpc.Disconnected += OnDisconnected;
            // You can prepend the names of methods and/or events with a given string.
            // This allows for multiple different objects with the same method names to be exposed *on the same JSON-RPC connection*, and the client can differentiate between the two by the name used when it invokes the methods.
            _Rpc.AddLocalRpcTarget<IRemoteManagement>(this, new JsonRpcTargetOptions()
            {
                MethodNameTransform = CommonMethodNameTransforms.Prepend($"{nameof(IRemoteManagement)}:"),
                EventNameTransform = CommonMethodNameTransforms.Prepend($"{nameof(IRemoteManagement)}:")
            });
            // Listening starts only after the target is added and Disconnected is subscribed,
            // because StreamJsonRpc rejects new local targets once listening has begun.
            _Rpc.StartListening();
        }

        // Handle clean-up of an unexpected disconnect, as expected connection drops are handled by the management interface.
        private void OnDisconnected(object? sender, JsonRpcDisconnectedEventArgs args)
        {
            // Dispose runs first so the handler is removed and IsDisposed is set before the
            // management layer sees the disconnect.
            Dispose();
            _ClientManagement.ClientDisconnected(this);
        }

        public void OnPluginPublished(PublishedPluginInfo pluginInfo)
        {
            if (_Rpc.IsDisposed) // Client is disconnected
                return;

            // Check if the client is registered prior to sending the event,
            // otherwise it will be dropped by the client and then the published event would be missed.
            if (AgentDeets == null) // Client is not registered
                return;

            try
            {
                // Unelevated clients receive only interfaces marked AllowUnelevated.
                if (!AgentDeets.Elevated)
                    pluginInfo = CloneAndStripElevatedInfo(pluginInfo);

                // Exceptions from subscribers are logged and swallowed so they never reach the
                // code that publishes the plugin.
                PluginPublishedEvent?.Invoke(this, pluginInfo);
            }
            catch (Exception ex)
            {
                _Logger?.Error(ex, $"{nameof(OnPluginPublished)} called an exception");
            }
        }
        public void OnPluginLost(PublishedPluginInfo pluginInfo)
        {
            if (_Rpc.IsDisposed) // Client is disconnected
                return;

            try
            {
                if (!AgentDeets.Elevated)
                    pluginInfo = CloneAndStripElevatedInfo(pluginInfo);

                PluginLostEvent?.Invoke(this, pluginInfo);
            }
            catch (Exception ex)
            {
                _Logger?.Error(ex, $"{nameof(OnPluginLost)} called an exception");
            }
        }

        public event EventHandler<PublishedPluginInfo> PluginPublishedEvent;
        public event EventHandler<PublishedPluginInfo> PluginLostEvent;

        public Task RegisterSubAgentAsync(AgentDeets info)
        {
            Requires.NotEmpty(info.Id, nameof(info.Id));
            Requires.NotNullOrEmpty(info.Name, nameof(info.Name));

            // AgentDeets is the same object as info, so the corrections below also change info.
            // Holding AgentDeets is what lets OnPluginPublished start forwarding events.
            AgentDeets = info;

            var transportContext = _ConnectionInfo.TransportContext as IPipeTransportContext;
            // Values reported by the connection win over what the client sent. When the connection
            // reports no value, the client's value is kept.
            if (transportContext!.ProcessId is not null && (AgentDeets.ProcessId != transportContext!.ProcessId.Value))
            {
                if (!AgentDeets.IsOriginalRelease())
                    _Logger?.Warning($"{nameof(RegisterSubAgentAsync)} : {AgentDeets.Id} provided ProcessId [{AgentDeets.ProcessId}] did not match ConnectionInfo ProcessId [{transportContext.ProcessId.Value}]. Using ConnectionInfo ProcessId.");
                AgentDeets.ProcessId = transportContext.ProcessId.Value;
            }
            if (transportContext!.SessionId is not null && AgentDeets.SessionId != transportContext!.SessionId.Value)
            {
                if (!AgentDeets.IsOriginalRelease())
                    _Logger?.Warning($"{nameof(RegisterSubAgentAsync)} : {AgentDeets.Id} provided SessionId [{AgentDeets.SessionId}] did not match ConnectionInfo SessionId [{transportContext.SessionId.Value}]. Using ConnectionInfo SessionId.");
                AgentDeets.SessionId = transportContext.SessionId.Value;
            }

            if (_IsElevated != AgentDeets.Elevated)
            {
                if (!AgentDeets.IsOriginalRelease())
                    _Logger?.Warning($"{nameof(RegisterSubAgentAsync)} : {AgentDeets.Id} provided elevation [{AgentDeets.Elevated}] did not match connection elevation [{_IsElevated}]. Using connection elevation.");
                AgentDeets.Elevated = _IsElevated;
            }

            // The flag can only be cleared here, never set; it ends up false whenever the session
            // id (taken from the connection if the connection reports one) is 0.
            AgentDeets.TriggerEcosystemOnStart &= (AgentDeets.SessionId != 0);

            // A new source is created for each registration so that Dispose can stop a
            // registration that is still retrying.
            _RetryCancellationTokenSource = new CancellationTokenSource();

            return Task.Run(
                async () =>
                {
                    await FinalizeRegistrationAsync(info, _RetryCancellationTokenSource.Token);
                    // Registration is complete, but this is only for unelevated clients for support backwards compatibility
                    IsRegistered |= (new Version(AgentDeets.RPMVersion) < new Version(1, 3));
                },
                _RetryCancellationTokenSource.Token);
        }

        private async Task FinalizeRegistrationAsync(AgentDeets info, CancellationToken token)
        {
            long retryCount = 0;
            // Up to 20 attempts, 100 ms apart, so about 2 s of waiting before the registration is
            // denied. Cancellation also ends the loop and leads to the same denial.
            while (retryCount < _MaxRetryRegistrationCount)
            {
                if (token.IsCancellationRequested) break;

                try
                {
                    // Only RetryRegistrationException is retried; any other exception from
                    // ClientRegistered fails the registration at once.
                    _ClientManagement.ClientRegistered(this);
                    return;
                }
                catch (RetryRegistrationException)
                {
                    ++retryCount;
                    // This uses the same source as token. Dispose cancels it, so the delay throws
                    // instead of completing.
                    await Task.Delay(_RetryRegistrationDelay, _RetryCancellationTokenSource!.Token);
                }
            }
            throw new SubAgentRegistrationDeniedException(info.Id);
        }

        public Task ReadyForEventsAsync()
        {
            // This marks the client registered regardless of version, then asks the management
            // layer to send it the events it is due.
            IsRegistered = true;
            _ClientManagement.RaiseEvents(this);
            return Task.CompletedTask;
        }

        public Task RegisterPluginAsync(PublishedPluginInfo pluginInfo)
        {
            _Logger?.Info($"{nameof(RegisterPluginAsync)} - Register {pluginInfo.PluginName} pluginId {pluginInfo.PluginId:B} by \"{AgentDeets.Name}\"");

            // The publisher identity comes from the registered agent, not from anything the client
            // put in pluginInfo.
            pluginInfo.PublishingAgentInformation = AgentDeets;

            // We don't take the connection's cancellation token as there is no reason for 
            // RemoteManagement to abort a registration on the loss of connection to that client
            // AFAIK: Registration being an uncancellable operation.
            return Task.Run(() => _ClientManagement.PluginRegistered(this, pluginInfo));
        }

        public ValueTask<bool> IsPluginAvailableAsync(Guid pluginId)
        {
            return new(_ClientManagement.IsPluginAvailable(pluginId, this));
        }

        public ValueTask<bool> IsPluginAvailableByTypeAsync(string interfaceType)
        {
            return new(_ClientManagement.IsPluginAvailable(interfaceType, this));
        }

        public ValueTask<PublishedPluginInfo> GetPluginInfoAsync(Guid pluginId)
        {
            var publishedPluginInfo = _ClientManagement.GetPluginInfo(pluginId, this);

            // The caller's elevation comes from the connection, since registration overwrote the
            // value the client claimed.
            if (!AgentDeets.Elevated)
            {
                _Logger?.Trace($"{nameof(GetPluginInfoAsync)} - {AgentDeets!.Name} requested for {nameof(PublishedPluginInfo)} stripping out elevated interface information from {publishedPluginInfo.PluginId}");
                publishedPluginInfo = CloneAndStripElevatedInfo(publishedPluginInfo);
            }

            return new(publishedPluginInfo);
        }

        public ValueTask<List<PublishedPluginInfo>> GetPluginInfoByTypeAsync(string interfaceType)
        {
            var list = _ClientManagement.GetPluginInfo(interfaceType, this);

            if (!AgentDeets.Elevated)
            {
                var pInfos = new List<PublishedPluginInfo>();
                // Each entry is cloned and stripped on its own, so the management layer's list is
                // never modified.
                list.ForEach(pi =>
                {
                    _Logger?.Trace($"{nameof(GetPluginInfoAsync)} - {AgentDeets!.Name} requested for {nameof(PublishedPluginInfo)} stripping out elevated interface information from {pi.PluginId}");
                    pInfos.Add(CloneAndStripElevatedInfo(pi));
                });
                list = pInfos;
            }

            return new(list);
        }

        /// <summary>
        /// This does nothing; the caller only needs the call to complete.
        /// </summary>
        public Task KeepAliveAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clone the publishing information and strip any information we do not expect the client to have access to.
        /// </summary>
        private static PublishedPluginInfo CloneAndStripElevatedInfo(PublishedPluginInfo pluginInfo)
        {
            // Work on a clone so that the shared info seen by elevated clients keeps all its
            // interfaces.
            var pInfo = pluginInfo.Clone() as PublishedPluginInfo;
            // If every interface is already allowed, the clone is returned unchanged.
            if (pluginInfo.ExposedTypesInfo.All(a => a.AllowUnelevated))
                return (pInfo!);

            pInfo!.ExposedTypesInfo = pInfo.ExposedTypesInfo.Where(a => a.AllowUnelevated).ToList();
            return pInfo;
        }

        private readonly TimeSpan _RetryRegistrationDelay = TimeSpan.FromMilliseconds(100);
        private readonly int _MaxRetryRegistrationCount = 20;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object _DisposeDisconnectLock = new();
        public bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // The lock makes teardown run once, whether it comes from OnDisconnected or from an
            // explicit Dispose. IsDisposed is set in finally, so a teardown that throws is not
            // attempted again.
            lock (_DisposeDisconnectLock)
            {
                if (IsDisposed) return;
                try
                {
                    if (disposing)
                    {
                        _Rpc.Disconnected -= OnDisconnected;
                        _Rpc.Dispose();
                        _RetryCancellationTokenSource?.Cancel();
                    }
                }
                finally
                {
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Thrown by the management layer when a registration conflicts with another one.
    /// ClientInstance retries the registration when it catches this.
    /// </summary>
    [Serializable]
    internal class RetryRegistrationException : Exception
    {
        public Guid AgentId { get; private set; }

        public RetryRegistrationException(Guid agentId) : base($"Received a conflicting registration for subAgent with id: {agentId}, retrying registration to resolve conflicts.")
        {
            AgentId = agentId;
        }

        public RetryRegistrationException(Guid agentId, string message) : base(message)
        {
            AgentId = agentId;
        }

        public RetryRegistrationException(Guid agentId, string message, Exception inner) : base(message, inner)
        {
            AgentId = agentId;
        }

        [ExcludeFromCodeCoverage]
        private RetryRegistrationException()
        {
        }

        [ExcludeFromCodeCoverage]
        private RetryRegistrationException(string message) : base(message)
        {
        }

        [ExcludeFromCodeCoverage]
        private RetryRegistrationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The key "AgentId" must match the one written in GetObjectData.
        /// </summary>
        protected RetryRegistrationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Requires.NotNull(info, nameof(info));
            AgentId = (Guid)(info.GetValue("AgentId", typeof(Guid)));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Requires.NotNull(info, nameof(info));
            info.AddValue("AgentId", AgentId);
            base.GetObjectData(info, context);
        }
    }
}
