/*
 * Runs the manager side of the remote plugin system: two server stream providers accept elevated
 * and unelevated client connections, and each connection becomes a ClientInstance kept in an
 * immutable list. Those clients call back into ClientRegistered and PluginRegistered. Plugins from
 * unelevated agents are checked against registrations, file ACLs, certificates and assembly
 * metadata before they join the published-plugin list, and are then pushed to other clients.
 * Lookups filter that list by the asking agent's running mode and session. Disconnects remove a
 * client together with its plugins, and this agent can publish its own plugins and relay peer
 * events through the peer connection manager. Start must follow construction for the servers to
 * listen, and both lists are swapped only under one static lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.RPC.Transport;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common.Helpers;
using Torritix.UnifiedAgent.RemotePlugin.Common.PluginRegistrations;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Manager
{
    internal class PluginManagement : IPluginManagement, IClientManagement
    {
        /// <summary>
        /// Static, so every PluginManagement instance shares it. Writers replace _clients and
        /// _publishedPlugins as whole immutable lists while holding it, so code that reads those
        /// fields without the lock still enumerates a consistent snapshot.
        /// </summary>
        private static readonly object _SyncLock = new object();
        /// <summary>
        /// OnClientConnected compares the event source against this instance by reference to decide
        /// whether a new client counts as elevated.
        /// </summary>
        private readonly RPC.Transport.Interfaces.IServerTransportStreamController _ElevatedStreamProvider;
        private readonly RPC.Transport.Interfaces.IServerTransportStreamController _UnelevatedStreamProvider;
        /// <summary>
        /// Read-only settings for the named Windows certificate store, built once in the
        /// constructor and passed to CanBeRegistered for unelevated plugin files.
        /// </summary>
        private readonly CertificateStoreSettings _CertificateStoreSettings;
        /// <summary>
        /// Source of the executable paths registered for agent ids and plugin ids, which
        /// IsPluginFromUnelevatedAgentValid relies on.
        /// </summary>
        private readonly IRPMRegistrations _RPMRegistrations;
        private readonly IPeerConnectionManager _PeerConnectionManager;
        /// <summary>
        /// This agent's own identity. ClientRegistered compares its RPMVersion with connecting
        /// clients, local lookups use it as the asking agent, and PublishPluginAsync stamps it as
        /// the publisher.
        /// </summary>
        private readonly AgentDeets _AgentDeets;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ILog _Logger;
        /// <summary>
        /// Holds every connected client, including ones whose registration has not completed yet
        /// (IsRegistered false).
        /// </summary>
        private ImmutableList<ClientInstance> _clients = ImmutableList<ClientInstance>.Empty;
        /// <summary>
        /// Holds plugins published both by connected clients and by this agent through
        /// PublishPluginAsync.
        /// </summary>
        private ImmutableList<PublishedPluginInfo> _publishedPlugins = ImmutableList<PublishedPluginInfo>.Empty;
        /// <summary>
        /// The constructor subscribes every handler before Start is called, so no connection can be
        /// accepted before the handlers exist. agentDeets is not validated; when it is null,
        /// _AgentDeets stays null.
        /// </summary>
        public PluginManagement(IServerTransportFactory transportFactories, IPeerConnectionManager peerConnectionManager, IRPMRegistrations rpmRegistrations, ILog logger, AgentDeets agentDeets, string certificateStoreName)
        {
            Microsoft.Requires.NotNull(transportFactories, nameof(transportFactories));
            Microsoft.Requires.NotNull(peerConnectionManager, nameof(peerConnectionManager));
            Microsoft.Requires.NotNull(rpmRegistrations, nameof(rpmRegistrations));
            Microsoft.Requires.NotNull(logger, nameof(logger));
            Microsoft.Requires.NotNullOrWhiteSpace(certificateStoreName, nameof(certificateStoreName));
            // true creates the elevated provider and false the unelevated one, and both feed the
            // same OnClientConnected handler.
            _ElevatedStreamProvider = transportFactories.CreateRPMMServerStreamProvider(true);
            _ElevatedStreamProvider.NewConnectionEvent += OnClientConnected;
			
            _UnelevatedStreamProvider = transportFactories.CreateRPMMServerStreamProvider(false);
            _UnelevatedStreamProvider.NewConnectionEvent += OnClientConnected;
            _Logger = logger;
            _PeerConnectionManager = peerConnectionManager;
            _CertificateStoreSettings = new CertificateStoreSettings(certificateStoreName, StoreType.WindowsCertificateStore, OpenFlags.ReadOnly);
            _RPMRegistrations = rpmRegistrations;
            if (agentDeets != null)
            {
                _AgentDeets = agentDeets;
            }
            // Peer events are re-raised unchanged as this instance's own events, with this as the
            // sender.
            _PeerConnectionManager.PeerConnectedEvent += OnPeerConnected;
            _PeerConnectionManager.PeerDisconnectedEvent += OnPeerDisconnected;
            _PeerConnectionManager.PeerConnectFailedEvent += OnPeerConnectFailed;
        }

        /// <summary>
        /// Starts both providers and returns without waiting for the background signalling task.
        /// That task runs only when both providers are IPipeServer, and any exception inside it is
        /// logged rather than thrown.
        /// </summary>
        public void Start()
        {
            _ElevatedStreamProvider.Start();
            _UnelevatedStreamProvider.Start();
            Task.Run(async () =>
            {
                // Signal that the servers are ready to accept connections.
                if (_ElevatedStreamProvider is Torritix.RPC.Transport.Interfaces.IPipeServer elevatedServer)
                {
                    if (_UnelevatedStreamProvider is Torritix.RPC.Transport.Interfaces.IPipeServer unelevatedServer)
                    {
                        try
                        {
                            // One named manual-reset event per pipe name. The out value is
                            // discarded.
                            var elevatedServerAvailabilityEventWaitHandle = NamedManualResetEventWaitHandle.GetNamedManualResetEventWaitHandle(elevatedServer.PipeName, out _, _Logger);
                            var unElevatedServerAvailabilityEventWaitHandle = NamedManualResetEventWaitHandle.GetNamedManualResetEventWaitHandle(unelevatedServer.PipeName, out _, _Logger);
                            _Logger.Trace("PluginManagement : server is ready for connections.");

                            // Setting the events tells any process waiting on them that the pipes
                            // are now listening.
                            elevatedServerAvailabilityEventWaitHandle.Set();
                            unElevatedServerAvailabilityEventWaitHandle.Set();

                            // The events stay set for a 250 ms pulse. After Reset, a process that
                            // starts waiting later blocks again until the next signal.
                            await Task.Delay(250);
                            elevatedServerAvailabilityEventWaitHandle.Reset();
                            unElevatedServerAvailabilityEventWaitHandle.Reset();

                            // The handles are closed 2500 ms after the reset on the default
                            // scheduler. This continuation is not awaited, so a close failure is
                            // only logged.
                            Task.Delay(2500).ContinueWith(antecedent =>
                            {
                                _Logger.Info("Start : Closing named events ... ");
                                try
                                {
                                    elevatedServerAvailabilityEventWaitHandle.Close();
                                    unElevatedServerAvailabilityEventWaitHandle.Close();
                                }
                                catch (Exception ex)
                                {
                                    _Logger.Error(ex, "Start : Exception thrown closing named events");
                                }
                            }, TaskScheduler.Default);
                        }
                        catch (Exception ex)
                        {
                            _Logger.Error(ex, "Exception was thrown while trying to signal PipeServer.");
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Runs for each new connection from either provider. A stream that is not duplex makes
        /// Requires throw before anything is created. On success the client is only added to
        /// _clients, and registration arrives later through ClientRegistered.
        /// </summary>
        private void OnClientConnected(object source, ConnectionInfo connectionInfo)
        {
            Microsoft.Requires.NotNull(connectionInfo, nameof(connectionInfo));
            Microsoft.Requires.Argument(connectionInfo.Stream.IsDuplex, "IsDuplex", "Expected IsDuplex to be true, but was false");
            // This cast relies on the IsDuplex check above. The cast reference is used only to
            // dispose the stream if construction fails.
            var fullDuplexStream = (RPC.Transport.Interfaces.IFullDuplex)connectionInfo.Stream;
            // Any source other than the elevated provider, including the unelevated one, marks the
            // client as unelevated.
            var elevated = source == _ElevatedStreamProvider;

            _Logger.Info($"*** {(elevated ? "Elevated" : "Unelevated")} client connected, evaluating clients legitimacy.");
            lock (_SyncLock)
            {
                ClientInstance clientInstance;
                try
                {
                    _Logger.Trace($"*** Client connected, Registration should be upcoming.");

                    clientInstance = new ClientInstance(connectionInfo, elevated, this, _Logger);
                }
                catch (Exception ex)
                {
                    _Logger.Error(ex, $"Exception while initializing a new {nameof(ClientInstance)} for \"{connectionInfo.TransportContext.ClientIdentifier}\"");
                    // A client that fails to construct is never added to the list, and its stream
                    // is closed so the connection does not linger.
                    fullDuplexStream.FullDuplexStream.Dispose();

                    return;
                }
                // The client is added before it registers, which is why
                // RaisePluginPublishedEventsAsync checks IsRegistered before notifying it.
                _clients = _clients.Add(clientInstance);
            }
        }

        /// <summary>
        /// The list of all registered Client Instances with the RPM.
        /// </summary>
        public ImmutableList<ClientInstance> Clients => _clients;

        /// <summary>
        /// Returns whether a plugin with the provided GUID is available.
        /// </summary>
        /// <param name="pluginId">The GUID of plugin being sought.</param>
        /// <param name="askingClient">The client instance who wants to know whether or not a certain plugin is available.</param>
        /// <returns>true if the plugin is available, otherwise false.</returns>
        public bool IsPluginAvailable(Guid pluginId, ClientInstance askingClient)
        {
            try
            {
                // Any exception, such as the one GetPluginInfoWithGuid throws for an unknown
                // running mode, is reported as false instead.
                return GetPluginInfoWithGuid(pluginId, askingClient.AgentDeets) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <returns>true if the a plugin with interfaceType is available, otherwise false.</returns>
        /// <param name="interfaceType">The interface type of the plugin sought.</param>
        /// <param name="askingClient">The client instance who wants to know whether or not a certain plugin is available.</param>
        public bool IsPluginAvailable(string interfaceType, ClientInstance askingClient)
        {
            try
            {
                // GetPluginInfosWithInterfaceType throws PluginTypeNotFoundException when nothing
                // matches, so the catch is what turns the no-match case into false.
                return GetPluginInfosWithInterfaceType(interfaceType, askingClient.AgentDeets).Any();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <returns>A <see cref="PublishedPluginInfo"/> matching the provided GUID</returns>
        /// <param name="pluginId">The GUID of plugin being sought.</param>
        /// <param name="askingClient">The client instance who wants to know whether or not a certain plugin is available.</param>
        /// <exception cref="PluginGuidNotFoundException">No plugin with the specified GUID could be found.</exception>
        public PublishedPluginInfo GetPluginInfo(Guid pluginId, ClientInstance askingClient)
        {
            Microsoft.Requires.NotNull(askingClient, nameof(askingClient));
            // Turns a null result from the filtered lookup into PluginGuidNotFoundException, so a
            // caller never receives null.
            return GetPluginInfoWithGuid(pluginId, askingClient.AgentDeets) ?? throw new PluginGuidNotFoundException(pluginId);
        }

        /// <returns>All <see cref="PublishedPluginInfo"/> that match the provided interfaceType</returns>
        /// <param name="interfaceType">The interface type of the plugin sought.</param>
        /// <param name="askingClient">The client instance who wants to know whether or not a certain plugin is available.</param>
        /// <exception cref="PluginTypeNotFoundException">No plugin with the specified interface type could be found.</exception>
        public List<PublishedPluginInfo> GetPluginInfo(string interfaceType, ClientInstance askingClient)
        {
            Microsoft.Requires.NotNull(askingClient, nameof(askingClient));
            Microsoft.Requires.NotNullOrWhiteSpace(interfaceType, nameof(interfaceType));
            // The helper throws when nothing matches, so a returned list always has at least one
            // entry.
            return GetPluginInfosWithInterfaceType(interfaceType, askingClient.AgentDeets);
        }

        /// <summary>
        /// Called by a ClientInstance to finish its registration. Under the lock it checks the
        /// version and looks for a duplicate agent, then raises ClientRegisteredEvent. After the
        /// lock it may push the existing plugins to the client. Any of the exceptions thrown here
        /// aborts the registration.
        /// </summary>
        public void ClientRegistered(ClientInstance clientInstance)
        {
            lock (_SyncLock)
            {
                Microsoft.Verify.Operation(!clientInstance.IsRegistered, $"{clientInstance.AgentDeets.Name} | {clientInstance.AgentDeets.Id}: was not supposed to be registered even before finalizing registration.");

                // A positive result from CompareVersion, given the
                // CompatibleWithMinorVersionSupport option, means the client's RPM version is
                // ahead of this agent's, and that client is denied.
                if (Version.Parse(clientInstance.AgentDeets.RPMVersion).CompareVersion(Version.Parse(_AgentDeets.RPMVersion), VersionComparionOption.CompatibleWithMinorVersionSupport) > 0)
                {
                    _Logger.Warning($"Denying registration for {clientInstance.AgentDeets.Name} | {clientInstance.AgentDeets.Id} with RPM (v{clientInstance.AgentDeets.RPMVersion}) trying to connect to DTH's RPM (v{_AgentDeets.RPMVersion})");
                    // The exception carries this assembly's file version together with both RPM
                    // versions.
                    throw new IncompatibleSubagentRegistrationException(clientInstance.AgentDeets.Id, clientInstance.AgentDeets.RPMVersion, FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileVersion, _AgentDeets.RPMVersion);
                }
                
                // Since all current and pending clients have been verified, someone could connect with the same name while another is pending to complete.
                foreach (ClientInstance c in _clients)
                {
                    // Entries with null AgentDeets are skipped, and so are entries whose
                    // AgentDeets compare equal to the registering client's, so the client never
                    // matches itself.
                    if (c.AgentDeets == null
                        || c.AgentDeets == clientInstance.AgentDeets)
                    {
                        // Failsafe, c.AgentDeets should never be be null, so never compare against null.
                        continue;
                    }

                    // Other than unique id, we are currently discarding the name as well.
                    if (c.AgentDeets.Id.Equals(clientInstance.AgentDeets.Id)
                        && c.AgentDeets.SessionId == clientInstance.AgentDeets.SessionId)
                    {
                        if (c.ExecutablePath != clientInstance.ExecutablePath)
                        {
                            throw new SubAgentRegistrationDeniedException(clientInstance.AgentDeets.Id, $"{clientInstance.AgentDeets.Name} | {clientInstance.AgentDeets.Id} : Already an existing registration with same Agent ID has been found.");
                        }

                        _Logger.Info($"{clientInstance.AgentDeets.Name} | {clientInstance.AgentDeets.Id} : {c.AgentDeets.Id}.Equals({clientInstance.AgentDeets.Id}) Client with same executable path and id has registered, retrying to register, possible case of a disconnect and reconnect.");
                        // Just retry later:
                        throw new RetryRegistrationException(clientInstance.AgentDeets.Id);
                    }
                }

                // No clients have been found.

                var clientInstancesInSameSession = _clients.FindAll(c => c.AgentDeets?.Id == clientInstance.AgentDeets.Id && c.AgentDeets?.SessionId == clientInstance.AgentDeets.SessionId && c.AgentDeets?.ProcessId != clientInstance.AgentDeets.ProcessId);
                // Only produces a warning listing the process ids. Registration still goes ahead.
                if (clientInstancesInSameSession.Count > 1)
                {
                    StringBuilder logEntry = new StringBuilder($"SubAgent \"{clientInstance.AgentDeets.Id}\" has more than one instance running in Session: {clientInstance.AgentDeets.SessionId}. PIDs: [");
                    clientInstancesInSameSession.ForEach(c => { logEntry.Append($" | {c.AgentDeets.ProcessId}"); });
                    logEntry.Append(" ]");
                    _Logger.Warning(logEntry.ToString());
                }
                _Logger?.Info(clientInstance.AgentDeets.Name + " <----- MNGMT -----> " + _AgentDeets.Name);
                _Logger?.Trace($"{clientInstance.AgentDeets.Name}|{clientInstance.AgentDeets.Id} running in session {clientInstance.AgentDeets.SessionId} completed management registration with Unified Agent.");

                // Raised while _SyncLock is still held, so handlers run under the lock and must
                // not block on another thread that needs it.
                ClientRegisteredEvent?.Invoke(this, clientInstance.AgentDeets);
            }

            // If the connecting Client has a version older than the Unified Agent
            // more or less makes no sense to start events that will never be consumed.
            if (Version.Parse(clientInstance.AgentDeets.RPMVersion).CompareVersion(Version.Parse(_AgentDeets.RPMVersion), VersionComparionOption.CompatibleWithMinorVersionSupport) < 0)
            {
                PublishPluginsToClientAsync(clientInstance);
            }
        }


        /// <summary>
        /// Pushes the snapshot of all published plugins to the client without filtering by session
        /// or running mode. The task is not awaited.
        /// </summary>
        public void RaiseEvents(ClientInstance askingClient)
        {
            PublishPluginsToClientAsync(askingClient);
        }

        /// <summary>
        /// Validation runs before the lock because it does file and metadata work. The duplicate
        /// check and the list update happen under the lock, and notification happens after it.
        /// </summary>
        public void PluginRegistered(ClientInstance clientInstance, PublishedPluginInfo pluginInfo)
        {
            if (!CanBeRegistered(pluginInfo, _CertificateStoreSettings, _Logger))
            {
                throw new PluginRegistrationFailedException(pluginInfo.PluginId, "Agent " + clientInstance.AgentDeets.Name + " attempted to publish an invalid plugin.");
            }

            lock (_SyncLock)
            {
                // Decides whether a plugin with the same id already conflicts. It does when either
                // the new or the existing publisher runs in Service mode, or when both publishers
                // share a session. Example: user-mode agents in sessions 1 and 2 can each publish
                // the same id, but a third publication of it from session 1 is rejected.
                if (_publishedPlugins.Where(p => p.PluginId == pluginInfo.PluginId).Any(p =>
                {
                    if (clientInstance.AgentDeets.GetRunningMode() == SubAgentRunningMode.Service)
                    {
                        return true;
                    }

                    if (p.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service)
                    {
                        return true;
                    }

                    if (p.PublishingAgentInformation.SessionId == clientInstance.AgentDeets.SessionId)
                    {
                        return true;
                    }

                    return false;
                }))
                {
                    throw new PluginRegistrationFailedException(pluginInfo.PluginId, $"Plugin with Id {pluginInfo.PluginId} has already been published in same session or in session 0.");
                }

                _publishedPlugins = _publishedPlugins.Add(pluginInfo);
            }
            _Logger?.Info($"{clientInstance.AgentDeets.Name}|{clientInstance.AgentDeets.Id} running in session {clientInstance.AgentDeets.SessionId} completed plugin {pluginInfo.PluginId} registration with Unified Agent.");
            // Not awaited. Local subscribers are notified first, then every other registered
            // client.
            RaisePluginPublishedEventsAsync(clientInstance, pluginInfo);
        }

        /// <summary>
        /// Called when a client's connection ends. After Dispose both lists are already empty, so
        /// the method just returns.
        /// </summary>
        public void ClientDisconnected(ClientInstance disconnectedClient)
        {
            // Sometimes objects don't get disposed properly, but they do disconnect.
            // Make sure for that we can dispose.
            lock (_SyncLock)
            {
                if (IsDisposed)
                {
                    return;
                }
            }

            lock (_SyncLock)
            {
                // Removing a client that is not in the list returns the list unchanged.
                _clients = _clients.Remove(disconnectedClient);
                _Logger?.Info($"{disconnectedClient.AgentDeets.Name}|{disconnectedClient.AgentDeets.Id} running in {disconnectedClient.AgentDeets.SessionId} has disconnected from Unified Agent!");

                // Remove plugins published by the disconnected client from the list.
                foreach (PublishedPluginInfo publishedPlugin in _publishedPlugins)
                {
                    // Plugins whose publisher info does not equal the disconnected client's
                    // AgentDeets stay, including plugins published by this agent.
                    if (publishedPlugin.PublishingAgentInformation != disconnectedClient.AgentDeets)
                    {
                        continue;
                    }

                    _publishedPlugins = _publishedPlugins.Remove(publishedPlugin);
                    // Local subscribers hear about the loss first. Then every remaining client is
                    // told, whether or not it has finished registering.
                    RemotePluginLostEvent?.Invoke(this, publishedPlugin);

                    _Logger?.Trace($"Raising {nameof(ClientInstance.OnPluginLost)} for {publishedPlugin.PluginId} for all clients.");
                    _clients.ForEach(c => c.OnPluginLost(publishedPlugin));
                }
            }
        }

        #region Helper Methods

        /// <summary>
        /// Reads _publishedPlugins on the thread pool when the task runs, so plugins added after
        /// the call but before the task starts are included.
        /// </summary>
        private Task PublishPluginsToClientAsync(ClientInstance client)
        {
            return Task.Run(() =>
            {
                if (_publishedPlugins.Count > 0)
                {
                    foreach (PublishedPluginInfo pi in _publishedPlugins)
                    {
                        client.OnPluginPublished(pi);
                    }
                }
            });
        }

        /// <summary>
        /// Each local handler is called separately, so one that throws is logged as a warning and
        /// does not stop the rest. The publishing client itself is never notified.
        /// </summary>
        private Task RaisePluginPublishedEventsAsync(ClientInstance sourceInstance, PublishedPluginInfo pluginInfo)
        {
            return Task.Run(() =>
            {
                // Firstly -- raise the event for local subscribers.
                if (RemotePluginPublishedEvent != null)
                {
                    foreach (var handler in RemotePluginPublishedEvent.GetInvocationList().Cast<EventHandler<PublishedPluginInfo>>())
                    {
                        try
                        {
                            handler(this, pluginInfo);
                        }
                        catch (Exception ex)
                        {
                            _Logger.Warning(ex, "Exception occurred while raising the RemotePluginPublishedEvent event.");
                        }
                    }
                }

                // Raising events among other remote hosted clients
                foreach (ClientInstance c in _clients)
                {
                    if (c != sourceInstance && c.IsRegistered)
                    {
                        c.OnPluginPublished(pluginInfo);
                    }
                }
            });
        }

        /// <summary>
        /// A plugin that fails its own IsValid check is rejected first. An elevated publisher is
        /// accepted without further checks. A plugin from an unelevated publisher must pass the
        /// file and metadata checks.
        /// </summary>
        private bool CanBeRegistered(PublishedPluginInfo publishedPluginInfo, CertificateStoreSettings certificateStoreSettings, ILog log)
        {
            Microsoft.Requires.NotNull(publishedPluginInfo, nameof(publishedPluginInfo));
            Microsoft.Requires.NotNull(certificateStoreSettings, nameof(certificateStoreSettings));
            Microsoft.Requires.NotNull(log, nameof(log));

            if (!publishedPluginInfo.IsValid(log))
            {
                return false;
            }

            // Throws rather than returning false, so a plugin info with no publisher fails the
            // whole PluginRegistered call with that exception.
            Microsoft.Verify.Operation(publishedPluginInfo.PublishingAgentInformation != null, "PublishingAgentInformation cannot be null.");

            if (publishedPluginInfo.PublishingAgentInformation.Elevated)
            {
                // There is no need to check for others, as it is already elevated.
                return true;
            }

            return IsPluginFromUnelevatedAgentValid(publishedPluginInfo, certificateStoreSettings, log);
        }

        /// <summary>
        /// Both the agent's and the plugin's executable paths must be registered for the publishing
        /// agent id, or the plugin is rejected. Any exception during the metadata inspection is
        /// logged, and the plugin is rejected.
        /// </summary>
        private bool IsPluginFromUnelevatedAgentValid(PublishedPluginInfo publishedPluginInfo, CertificateStoreSettings certificateStoreSettings, ILog log)
        {
            var id = publishedPluginInfo.PublishingAgentInformation.Id;

            // Find the unelevated agent which has registered the plugin:

            if (!_RPMRegistrations.GetAgentExecutablePath(id, out var agentExecutablePath))
            {
                log.Trace($"{nameof(CanBeRegistered)} - Failed to get agent registration for publishing agent id: {id}.");
                return false;
            }

            var pluginId = publishedPluginInfo.PluginId;

            if (!_RPMRegistrations.GetPluginExecutablePath(id, pluginId, out var pluginExecutablePath))
            {
                log.Trace($"{nameof(CanBeRegistered)} - No registration was found for {pluginId}.");
                return false;
            }

            var processValidationHelper = new ProcessValidationHelper(log);

            // The plugin file stays locked while its ACLs and certificates are checked and its
            // metadata is read, so the file inspected is the file validated.
            using (var fileLock = new FileLock(pluginExecutablePath, PathCheckOption.None, true))
            {
                if (!processValidationHelper.AreACLsAndCertsValid(fileLock, certificateStoreSettings))
                {
                    log.Trace($"{nameof(CanBeRegistered)} - ACLs or Certificates for {fileLock.Filepath} are invalid.");
                    return false;
                }

                try
                {
                    Assembly pluginAssembly = null;

                    // The resolver gets the runtime directory's DLLs, which provide the core
                    // assembly MetadataLoadContext needs, plus the plugin file and the DLLs beside
                    // the plugin and beside the agent, so that referenced types can resolve.
                    var assemblyPaths = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll");
                    var pluginAssemblies = Directory.GetFiles(Path.GetDirectoryName(pluginExecutablePath), "*.dll");
                    var agentAssemblies = Directory.GetFiles(Path.GetDirectoryName(agentExecutablePath), "*.dll");

                    var assemblyPathsWithPluginPath =
                        new List<string>(assemblyPaths) { pluginExecutablePath };
                    assemblyPathsWithPluginPath.AddRange(pluginAssemblies);
                    assemblyPathsWithPluginPath.AddRange(agentAssemblies);

                    // Create the plugin assembly
                    MetadataLoadContext context =
                        new MetadataLoadContext(new PathAssemblyResolver(assemblyPathsWithPluginPath));

                    pluginAssembly =
                        context.LoadFromAssemblyPath(pluginExecutablePath ?? string.Empty);

                    if (pluginAssembly == null)
                    {
                        log.Trace($"{nameof(CanBeRegistered)} - Unable to load the assembly {pluginExecutablePath}.");
                        return false;
                    }

                    foreach (Type exportedType in pluginAssembly.ExportedTypes)
                    {
                        // Only attribute constructor values that are strings parsing to a Guid
                        // equal to pluginId count. The first exported type that matches decides
                        // the outcome, even when IsPublishedPluginValid returns false for it.
                        foreach (object customAttribute in exportedType.GetCustomAttributesConstructorValues<PluginAttribute>())
                        {
                            if (customAttribute is string customAttributeValue
                                && Guid.TryParse(customAttributeValue, out var attributePluginId)
                                && attributePluginId == pluginId)
                            {
                                return IsPublishedPluginValid(publishedPluginInfo, exportedType, log);
                            }
                        }
                    }

                    // Reached when no exported type carries a PluginAttribute for this plugin id.
                    // It falls through to the final false.
                    log.Trace($"{nameof(CanBeRegistered)} - The plugin was not found in the registration.");
                }
                catch (Exception ex)
                {
                    log.Warning(ex, $"{nameof(CanBeRegistered)} - Exception while trying to checking types from assembly: {pluginExecutablePath}.");
                }
            }

            return false;
        }

        /// <summary>
        /// Checks that the exposed types the plugin claims are backed by attributes on the
        /// registered type. Elevated-only types must appear among the PublishedInterfaceAttribute
        /// values. AllowUnelevated types must appear among the
        /// PublishedUnelevatedInterfaceAttribute values, or among the PublishedInterfaceAttribute
        /// values when the class carries UnelevatedAccessAttribute.
        /// </summary>
        private bool IsPublishedPluginValid(PublishedPluginInfo publishedPluginInfo, Type registeredExportedType, ILog log)
        {
            var registeredElevatedPublishedInterfaces = registeredExportedType.GetCustomAttributesConstructorValues<PublishedInterfaceAttribute>().ToList();
            var registeredUnelevatedPublishedInterfaces = registeredExportedType.GetCustomAttributesConstructorValues<PublishedUnelevatedInterfaceAttribute>().ToList();

            // The attribute is matched by full name because attribute types read through
            // MetadataLoadContext are not the same Type objects as the one typeof returns.
            if (registeredExportedType.GetCustomAttributesData().Any(a => a.AttributeType.FullName == typeof(UnelevatedAccessAttribute).FullName))
            {
                // The attribute is present at Class level, hence all interfaces exposed by the underlying Type 
                // of this PublishedInterfaceInfo can be exposed as Published.
                log.Trace($"{nameof(IsPublishedPluginValid)} - The plugin has the UnelevatedAccessAttribute defined at class level, returning true.");
                registeredUnelevatedPublishedInterfaces.AddRange(registeredElevatedPublishedInterfaces);
            }

            // Elevated Interfaces
            var elevatedPublishedInfo = publishedPluginInfo.ExposedTypesInfo.Where(ei => !ei.AllowUnelevated).Select(ei => ei.ExposedType).ToList();
            // Example: a claim of elevated A and unelevated B passes when the type has
            // PublishedInterface(A) and PublishedUnelevatedInterface(B). If B appears only as
            // PublishedInterface, it passes only with UnelevatedAccessAttribute. An empty claim
            // list passes, because All is true on an empty sequence.
            if (!elevatedPublishedInfo.All(pi =>
                registeredElevatedPublishedInterfaces.Exists(ri => ri is Type type && pi == type.FullName)))
            {
                log.Trace($"{nameof(CanBeRegistered)} - Not all elevated published interfaces are present in the elevated published interfaces in the registered assembly.");
                return false;
            }

            // Unelevated Interfaces
            var unelevatedPublishedInfo = publishedPluginInfo.ExposedTypesInfo.Where(ei => ei.AllowUnelevated).Select(ei => ei.ExposedType).ToList();
            if (!unelevatedPublishedInfo.All(pi =>
                registeredUnelevatedPublishedInterfaces.Exists(ri => ri is Type type && pi == type.FullName)))
            {
                log.Trace($"{nameof(CanBeRegistered)} - Not all unelevated published interfaces are present in the elevated published interfaces in the registered assembly.");
                return false;
            }

            // Parent type validations
            var parentTypes = publishedPluginInfo.ExposedTypesInfo.SelectMany(e => e.ParentTypes).ToList();
            var registeredExportedInterfaces = registeredExportedType.GetInterfaces().ToList();
            if (!parentTypes.All(pi => registeredExportedInterfaces.Exists(x => x.FullName == pi)))
            {
                log.Trace($"{nameof(CanBeRegistered)} - Registered exported types do not implement all the inherited interfaces in publishedPluginInfo.");
                return false;
            }

            return true;
        }

        #endregion

        # region IClientManagement

        /// <summary>
        /// Raised when the server is available and is ready to accept client connections.
        /// </summary>
        public event EventHandler RpcSystemAvailableEvent;

        /// <summary>
        /// Raised when the server is no longer available and is no more accepting new client connections.
        /// </summary>
        public event EventHandler RpcSystemUnavailableEvent;

        /// <summary>
        /// Raised by RaisePluginPublishedEventsAsync on a thread-pool thread when a client's plugin
        /// passes registration.
        /// </summary>
        public event EventHandler<PublishedPluginInfo> RemotePluginPublishedEvent;
        /// <summary>
        /// Raised under _SyncLock from ClientDisconnected, once for each plugin the departed client
        /// had published.
        /// </summary>
        public event EventHandler<PublishedPluginInfo> RemotePluginLostEvent;

        public event EventHandler<AgentDeets> PeerConnectedEvent;
        public event EventHandler<AgentDeets> PeerDisconnectedEvent;
        public event EventHandler<AgentDeets> PeerConnectFailedEvent;
        /// <summary>
        /// Raised under _SyncLock once a client passes the version and duplicate checks in
        /// ClientRegistered.
        /// </summary>
        public event EventHandler<AgentDeets> ClientRegisteredEvent;

        /// <returns>true when the plugin manager is available, false otherwise.</returns>
        public bool RpcSystemAvailable => true;

        /// <summary>
        /// Returns whether a plugin with the provided GUID is available.
        /// </summary>
        /// <param name="pluginId">The GUID of plugin being sought.</param>
        /// <returns>true if the plugin is available, otherwise false.</returns>
        public ValueTask<bool> IsPluginAvailableAsync(Guid pluginId)
        {
            // Uses this agent's own identity as the asker, so the running-mode and session
            // filtering applies from this agent's point of view.
            return new ValueTask<bool>(GetPluginInfoWithGuid(pluginId, _AgentDeets) != null);
        }

        /// <summary>
        ///   Returns whether a plugin with the provided interface type is available.
        /// </summary>
        /// <param name="interfaceType">The type of the interface of the plugin sought.</param>
        /// <returns>true if the plugin is available, otherwise false.</returns>
        public ValueTask<bool> IsPluginAvailableAsync(Type interfaceType)
        {
            return new ValueTask<bool>(GetPluginInfosWithInterfaceType(interfaceType.FullName, _AgentDeets).Any());
        }

        /// <summary>
        /// Returns a <see cref="PublishedPluginInfo"/> matching the provided GUID.
        /// </summary>
        /// <param name="pluginId">The GUID of plugin being sought.</param>
        /// <returns>A <see cref="PublishedPluginInfo"/> matching the provided GUID.</returns>
        /// <exception cref="PluginGuidNotFoundException">No plugin with the specified GUID could be found.</exception>
        public ValueTask<PublishedPluginInfo> GetPluginInfoAsync(Guid pluginId)
        {
            // Searches every published plugin with no running-mode or session filter, unlike the
            // GetPluginInfo overload that takes a ClientInstance.
            var ppInfo = _publishedPlugins.FirstOrDefault(p => p.PluginId == pluginId);

            return ppInfo == null ? throw new PluginGuidNotFoundException(pluginId) : new ValueTask<PublishedPluginInfo>(ppInfo);
        }

        /// <returns>All <see cref="PublishedPluginInfo"/> matching the provided interfaceType.</returns>
        /// <param name="interfaceType">The full type name of the interface of the plugin sought.</param>
        /// <exception cref="PluginTypeNotFoundException">No plugin with the specified interface type could be found.</exception>
        public ValueTask<List<PublishedPluginInfo>> GetPluginInfoAsync(Type interfaceType)
        {
            var result = new List<PublishedPluginInfo>();
            foreach (var pi in this._publishedPlugins)
            {
                // Matches by assignability, so a plugin exposing an interface that derives from
                // interfaceType is included in the result.
                if (pi.GetExposedInterfaceTypes(out _, _Logger).Any(type => interfaceType.IsAssignableFrom(type)))
                {
                    result.Add(pi);
                }
            }

            result = result.Distinct().ToList();

            // An empty result becomes PluginTypeNotFoundException, so callers never receive an
            // empty list.
            if (result.Count == 0)
            {
                throw new PluginTypeNotFoundException(interfaceType.FullName);
            }

            return new ValueTask<List<PublishedPluginInfo>>(result);
        }

        /// <summary>
        /// Publishes one of this agent's own plugins. The plugin is stamped with this agent as
        /// publisher and validated, then must be unique by id across all published plugins
        /// regardless of session. Peers are then informed, and every connected client is notified,
        /// registered or not.
        /// </summary>
        public ValueTask PublishPluginAsync(PublishedPluginInfo pluginInfo, object plugin)
        {
            Microsoft.Requires.NotNull(pluginInfo, nameof(pluginInfo));
            Microsoft.Requires.NotNull(plugin, nameof(plugin));

            // Populate publishing agent info.
            pluginInfo.PublishingAgentInformation = _AgentDeets;

            // in addition to validating the object, we are retrieving the exposed interfaces
            pluginInfo.ValidateAndRetrieveTypes(plugin, _Logger);

            lock (_SyncLock)
            {
                if (_publishedPlugins.Exists(p => p.PluginId == pluginInfo.PluginId))
                {
                    throw new PluginRegistrationFailedException(pluginInfo.PluginId, $"Plugin with Id {pluginInfo.PluginId} has already been published.");
                }

                _publishedPlugins = _publishedPlugins.Add(pluginInfo);
            }
            // Runs after the lock is released, and only once the id is known to be new.
            _PeerConnectionManager.PublishPlugin(pluginInfo, plugin); // Let peers know we published this plugin.

            // Publish the plugin to all the other registered peers.
            var task = Task.Run(() =>
            {
                foreach (ClientInstance c in _clients)
                {
                    c.OnPluginPublished(pluginInfo);
                }
            });
            return new ValueTask(task);
        }

        /// <returns>An instance of the interface <paramref name="interfaceType"/>.</returns>
        /// <param name="interfaceType">Type of the interface of the plugin being requested.</param>
        /// <param name="pluginInfo">The plugin info associated with the requested interface <see cref="GetPluginInfoAsync(Type)"/></param>
        /// <exception cref="DynamicInterfaceProxyException">
        /// Thrown when <para><paramref name="interfaceType"/> cannot be retrieved for the <paramref name="pluginInfo"/></para>
        /// <para>or</para>
        /// <para>When <paramref name="interfaceType"/> is not an Interface.</para>
        /// </exception>
        public async ValueTask<object> GetInterfaceAsync(Type interfaceType, PublishedPluginInfo pluginInfo)
        {
            Microsoft.Requires.NotNull(interfaceType, nameof(interfaceType));
            Microsoft.Requires.NotNull(pluginInfo, nameof(pluginInfo));

            List<string> parentTypeNames;
            if (!pluginInfo.GetExposedInterfaceTypes(out parentTypeNames, _Logger).Any(type => interfaceType.IsAssignableFrom(type)))
            {
                throw new DynamicInterfaceProxyException(interfaceType.Name, pluginInfo.PluginId);
            }
            if (!interfaceType.IsInterface)
            {
                throw new DynamicInterfaceProxyException(interfaceType.Name,
                    pluginInfo.PluginId,
                    "Type " + interfaceType.FullName + " is not an Interface.");
            }

            return await (Task<object>)_PeerConnectionManager.RetrieveInterfaceAsync(interfaceType, pluginInfo);
        }

        public bool IsPeerConnected(AgentDeets peerDeets)
        {
            return _PeerConnectionManager.IsPeerConnected(peerDeets);
        }

        public void RequestConnectToPeer(AgentDeets peerDeets, CancellationToken cancellationToken)
        {
            _PeerConnectionManager.RequestConnectToPeer(peerDeets, cancellationToken);
        }

        private void OnPeerConnected(object sender, AgentDeets peerDeets)
        {
            PeerConnectedEvent?.Invoke(this, peerDeets);
        }

        private void OnPeerDisconnected(object sender, AgentDeets peerDeets)
        {
            PeerDisconnectedEvent?.Invoke(this, peerDeets);
        }

        private void OnPeerConnectFailed(object sender, AgentDeets peerDeets)
        {
            PeerConnectFailedEvent?.Invoke(this, peerDeets);
        }

        /// <summary>
        /// Picks the plugin filter from the asking agent's running mode. Service askers see only
        /// plugins published by Service-mode agents. UserModeIndependent askers also see plugins
        /// from their own session. UserModeCurrentSession askers see the same set, but only plugins
        /// with at least one AllowUnelevated exposed type. An unknown mode throws.
        /// </summary>
        private PublishedPluginInfo GetPluginInfoWithGuid(Guid pluginId, AgentDeets askingClientAgentDeets)
        {
            PublishedPluginInfo result;

            switch (askingClientAgentDeets.GetRunningMode())
            {
                case SubAgentRunningMode.Service:
                    result = GetPluginInfosPublishedByServiceModeAgentsWithGuid(pluginId);
                    break;
                case SubAgentRunningMode.UserModeIndependent:
                    result = GetPluginInfosPublishedByServiceModeAndSameSessionUserModeAgentsWithGuid(pluginId, askingClientAgentDeets);
                    break;
                case SubAgentRunningMode.UserModeCurrentSession:
                    result = GetPluginInfoPublishedBySameSessionUserModeAgentsWithGuid(pluginId, askingClientAgentDeets);
                    break;
                default:
                    _Logger?.Warning($"'{askingClientAgentDeets.Id}' invoked {nameof(GetPluginInfoWithGuid)} with an unknown running mode");
                    throw new PluginGuidNotFoundException(pluginId, $"'{askingClientAgentDeets.Id}' is running in an unknown running mode");
            }

            bool found = result != null;
            _Logger?.Trace($"'{askingClientAgentDeets.Id}' invoked {nameof(GetPluginInfoWithGuid)} with {pluginId}. Plugin info: {(found ? "" : "not ")}found");
            return result;
        }

        private PublishedPluginInfo GetPluginInfosPublishedByServiceModeAgentsWithGuid(Guid pluginId)
        {
            // Find returns the first match in publication order, or null when there is none.
            return _publishedPlugins.Find(pluginInfo => pluginInfo.PluginId == pluginId && pluginInfo.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service);
        }

        private PublishedPluginInfo GetPluginInfosPublishedByServiceModeAndSameSessionUserModeAgentsWithGuid(Guid pluginId, AgentDeets askingClientAgentDeets)
        {
            return _publishedPlugins.Find(pluginInfo =>
            {
                if (pluginInfo.PluginId == pluginId)
                {
                    if (pluginInfo.PublishingAgentInformation.SessionId == askingClientAgentDeets.SessionId)
                    {
                        return true;
                    }

                    if (pluginInfo.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Example: a plugin published in session 2 that exposes only elevated types is visible to
        /// a UserModeIndependent asker in session 2, but not to a UserModeCurrentSession asker in
        /// that session.
        /// </summary>
        private PublishedPluginInfo GetPluginInfoPublishedBySameSessionUserModeAgentsWithGuid(Guid pluginId, AgentDeets askingClientAgentDeets)
        {
            return _publishedPlugins.Find(pluginInfo =>
            {
                if (pluginInfo.PluginId == pluginId)
                {
                    if (pluginInfo.ExposedTypesInfo.Any(exposedTypeInfo => exposedTypeInfo.AllowUnelevated))
                    {
                        if (pluginInfo.PublishingAgentInformation.SessionId == askingClientAgentDeets.SessionId)
                        {
                            return true;
                        }

                        if (pluginInfo.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service)
                        {
                            return true;
                        }
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Applies the same running-mode rules as GetPluginInfoWithGuid, but matches on interface
        /// names and collects every match. It throws PluginTypeNotFoundException when none is
        /// found.
        /// </summary>
        private List<PublishedPluginInfo> GetPluginInfosWithInterfaceType(string interfaceType, AgentDeets askingClientAgentDeets)
        {
            var result = new List<PublishedPluginInfo>();

            switch (askingClientAgentDeets.GetRunningMode())
            {
                case SubAgentRunningMode.Service:
                    result.AddRange(GetPluginInfosPublishedByServiceModeAgents(interfaceType));
                    break;
                case SubAgentRunningMode.UserModeIndependent:
                    result.AddRange(GetPluginInfosPublishedByServiceModeAndSameSessionUserModeAgents(interfaceType, askingClientAgentDeets));
                    break;
                case SubAgentRunningMode.UserModeCurrentSession:
                    result.AddRange(GetPluginInfoPublishedBySameSessionUserModeAgents(interfaceType, askingClientAgentDeets));
                    break;
                default:
                    _Logger?.Warning($"'{askingClientAgentDeets.Id}' invoked {nameof(GetPluginInfosWithInterfaceType)} with an unknown running mode");
                    throw new PluginTypeNotFoundException(interfaceType, $"'{askingClientAgentDeets.Id}' is running in an unknown running mode");
            }

            bool found = result.Count > 0;
            _Logger?.Trace($"'{askingClientAgentDeets.Id}' invoked {nameof(GetPluginInfosWithInterfaceType)} with {interfaceType}. Plugin info: {(found ? "" : "not ")}found");

            if (result.Count == 0)
            {
                throw new PluginTypeNotFoundException(interfaceType);
            }

            return result;
        }

        private IEnumerable<PublishedPluginInfo> GetPluginInfosPublishedByServiceModeAgents(string interfaceType)
        {
            // HasInterface compares by interface name string, unlike the assignability test used
            // in GetPluginInfoAsync(Type).
            return _publishedPlugins.FindAll(pluginInfo => pluginInfo.HasInterface(interfaceType) && pluginInfo.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service);
        }

        private IEnumerable<PublishedPluginInfo> GetPluginInfosPublishedByServiceModeAndSameSessionUserModeAgents(string interfaceType, AgentDeets askingClientAgentDeets)
        {
            return _publishedPlugins.FindAll(pluginInfo =>
            {
                if (pluginInfo.HasInterface(interfaceType))
                {
                    if (pluginInfo.PublishingAgentInformation.SessionId == askingClientAgentDeets.SessionId)
                    {
                        return true;
                    }

                    if (pluginInfo.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        private IEnumerable<PublishedPluginInfo> GetPluginInfoPublishedBySameSessionUserModeAgents(string interfaceType, AgentDeets askingClientAgentDeets)
        {
            return _publishedPlugins.FindAll(pluginInfo =>
            {
                if (pluginInfo.HasInterface(interfaceType))
                {
                    if (pluginInfo.ExposedTypesInfo.Any(exposedTypeInfo => exposedTypeInfo.AllowUnelevated))
                    {
                        if (pluginInfo.PublishingAgentInformation.SessionId == askingClientAgentDeets.SessionId)
                        {
                            return true;
                        }

                        if (pluginInfo.PublishingAgentInformation.GetRunningMode() == SubAgentRunningMode.Service)
                        {
                            return true;
                        }
                    }
                }
                return false;
            });
        }

        #endregion

        #region Disposable

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The IsDisposed check is repeated inside the lock so that two concurrent calls tear down
        /// only once. IsDisposed is set in the finally block even if teardown throws. With
        /// disposing false nothing is released, but the instance is still marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                var clients = ImmutableList<ClientInstance>.Empty;
                lock (_SyncLock)
                {
                    if (IsDisposed)
                    {
                        return;
                    }

                    try
                    {
                        if (disposing)
                        {
                            // Handlers are detached before each provider is disposed, so no new
                            // connection can reach OnClientConnected during teardown.
                            _ElevatedStreamProvider.NewConnectionEvent -= OnClientConnected;
                            if (!(_ElevatedStreamProvider.IsDisposed))
                            {
                                _ElevatedStreamProvider.Dispose();
                            }

                            _UnelevatedStreamProvider.NewConnectionEvent -= OnClientConnected;
                            if (!(_UnelevatedStreamProvider.IsDisposed))
                            {
                                _UnelevatedStreamProvider.Dispose();
                            }

                            _PeerConnectionManager.PeerConnectedEvent -= OnPeerConnected;
                            _PeerConnectionManager.PeerDisconnectedEvent -= OnPeerDisconnected;
                            _PeerConnectionManager.PeerConnectFailedEvent -= OnPeerConnectFailed;
                            if (!(_PeerConnectionManager.IsDisposed))
                            {
                                _PeerConnectionManager.Dispose();
                            }

                            // Clients are captured and both lists cleared while the lock is held.
                            // Lookups that run after this see nothing.
                            clients = _clients;
                            _clients = ImmutableList<ClientInstance>.Empty;
                            _publishedPlugins = ImmutableList<PublishedPluginInfo>.Empty;
                        }
                    }
                    finally
                    {
                        IsDisposed = true;
                    }
                }

                // Clients are disposed after the lock is released and after IsDisposed is set, so
                // any ClientDisconnected call triggered now returns at its IsDisposed check.
                clients.ForEach(c => c.Dispose());
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
