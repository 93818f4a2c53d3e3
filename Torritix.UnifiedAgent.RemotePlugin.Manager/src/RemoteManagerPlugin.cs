namespace Torritix.UnifiedAgent.RemotePlugin.Manager;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.RPC.Transport;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common.PluginRegistrations;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;
using Microsoft;
using System.Diagnostics;
using System.IO.Pipes;
using System.Security.AccessControl;
using PipeSecuritySettings = RPC.Transport.PipeSecuritySettings;

/// <summary>
/// Remote plugin manager
/// </summary>
[Plugin(pluginId, pluginName, version: pluginVersion)]
[Descriptor(Description = pluginDescription)]
[Publisher(Name = publisherCompany, Website = publisherWebsite, Support = publisherSupport)]
public class RemoteManagerPlugin
    : RemoteManagementAccessor, IAgentPlugin, IRemotePluginManager
{
    /// <summary>
    /// Canonical plugin name
    /// </summary>
    private const string pluginName = nameof(RemoteManagerPlugin);

    /// <summary>
    /// Plugin Version
    /// changes should be reflected in .CFX metadata resources
    /// </summary>
    private const string pluginVersion = "1.0.0";

    /// <summary>
    /// Plugin Unique ID (IAgentPlugin requirement)
    /// </summary>
    private const string pluginId = "{C93AEDB5-64C5-4468-8D1B-41D7B74827BD}";

    /// <summary>
    /// Plugin Description
    /// </summary>
    private const string pluginDescription = "This plugin implements remote manager.";

    /// <summary>
    /// Plugin Publisher Company
    /// </summary>
    private const string publisherCompany = "Torritix Inc.";

    /// <summary>
    /// Plugin Publisher Website
    /// </summary>
    private const string publisherWebsite = "https://www.publisher.example";

    /// <summary>
    /// Plugin Publisher Support (This is part of the plugin "manifest")
    /// </summary>
    private const string publisherSupport = "Implements management as well as routing within all connected client Instances.";

    /// <summary>
    /// Main Agent object, used for all interaction with the main Agent and its plugins.
    /// </summary>
    private IAgent? _Agent;

    /// <summary>
    /// Logging object
    /// </summary>
    private ILog? _Logger;

    /// <summary>
    /// Platform information and utility functions
    /// </summary>
    private readonly IPlatform _Platform;

    /// <summary>
    /// Plugin management
    /// </summary>
    private PluginManagement? _PluginManagement;

    /// <summary>
    /// Peer Connection Manager
    /// </summary>
    private IPeerConnectionManager? _PeerConnectionManager;

    /// <summary>
    /// Facilitates publishing locally running plugins
    /// </summary>
    private PluginPublisher<IAgentPlugin>? _PluginPublisher;

    /// <summary>
    /// Generates dynamic agent plugins that represent remote plugins local to the plugin manager.
    /// </summary>
    private DynamicAgentPluginGenerator? _DynamicPluginGenerator;

    /// <summary>
    /// UA specific agent configuration settings.
    /// </summary>
    private readonly IUnifiedAgentConfig? _UnifiedAgentConfig;

    /// <summary>
    /// Initializes a new instance of the <see cref="RemoteManagerPlugin"/> class.
    /// </summary>
    /// <param name="agent">The local agent, which this class will interact with.</param>
    /// <param name="platform">Platform information and utility functions</param>
    /// <param name="logger">Optional logger</param>
    public RemoteManagerPlugin(IAgent agent, IPlatform platform, ILog? logger)
    {
        Requires.NotNull(agent, nameof(agent));
        this._Agent = agent;
        this._Logger = logger ?? this._Agent.CreateLogger(nameof(RemoteManagerPlugin), typeof(RemoteManagerPlugin));
        this._Logger?.Verbose("RemoteManagerPlugin - Agent Registry Location " + this._Agent.RegPathAppProduct);
        // Rejecting any other config type at construction lets OnStartPlugin read
        // ConnectionTimeout through the null-forgiving operator.
        if (this._Agent.AgentConfig is not IUnifiedAgentConfig)
        {
            this._Logger?.Error("Supplied config is NOT an IUnifiedAgentConfig. RemotePluginManagement will NOT be available!");
            throw new ArgumentException("Supplied config is NOT an IUnifiedAgentConfig. RemotePluginManagement will NOT be available!");
        }
        this._UnifiedAgentConfig = this._Agent.AgentConfig as IUnifiedAgentConfig;
        this._Platform = platform;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RemoteManagerPlugin"/> class.
    /// </summary>
    /// <param name="agent">The local agent, which this class will interact with.</param>
    public RemoteManagerPlugin(IAgent agent)
        : this(agent, Platform.Instance, default)
    {
    }

    /// <summary>
    /// Gets information about this plugin
    /// </summary>
    /// <returns>A new instance of AgentPluginInfo</returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        // The API version is reported as the plugin version; both come from the same constant.
        return new AgentPluginInfo
        {
            PluginName = pluginName,
            PluginGuid = new Guid(pluginId),
            PluginVersion = pluginVersion,
            PluginApiVersion = pluginVersion,
            PluginDescription = pluginDescription,
        };
    }

    /// <summary>
    /// Method for starting this plugin
    /// </summary>
    public void OnStartPlugin()
    {
        // Once disposed, the agent and every manager are null, so starting again would fail;
        // returning keeps a late start call harmless.
        if (IsDisposed)
        {
            return;
        }

        // find the agent settings plugin
        var settingsInterface = this._Agent!.PluginManager.FindPluginByType(typeof(IUnifiedAgentSettings)) as IUnifiedAgentSettings;
        // Startup cannot go on without the settings plugin, since it supplies the certificate
        // store and both pipe names; throwing here leaves every manager field null.
        if (settingsInterface is null)
        {
            this._Logger?.Error("IUnifiedAgentSettings plugin was not found");
            throw new InvalidOperationException("IUnifiedAgentSettings plugin was not found");
        }

        // construct agent deets, for remote management purposes.
        var peerDeets = new AgentDeets
        {
            Id = _Agent.AgentUniqueGuid,
            Name = _Agent.ProductName,
            PeerPipeName = this._Agent.AgentUniqueGuid.ToString() + "_UA_" + Process.GetCurrentProcess().SessionId.ToString(),
            PeerPipeNameUnelevated = this._Agent.AgentUniqueGuid.ToString() + "_UE_UA_" + Process.GetCurrentProcess().SessionId.ToString(),
            ProcessId = Process.GetCurrentProcess().Id,
            SessionId = Process.GetCurrentProcess().SessionId,
            Elevated = this._Platform.IsRunningPrivileged(),
        };
        // The assembly's file version is sent to peers as RPMVersion; if it is empty the field
        // keeps its default and startup goes on, with only an error logged.
        var rpmVersion = FileVersionInfo.GetVersionInfo(this.GetType().Assembly.Location).FileVersion;
        if (!string.IsNullOrEmpty(rpmVersion))
        {
            peerDeets.RPMVersion = rpmVersion;
        }
        else
        {
            this._Logger?.Error("RemoteManagerPlugin - FileVersion is null or empty");
        }

        this._Logger?.Trace(peerDeets.ToString());
        this._Logger?.Info("RemoteManagerPlugin - Creating process verifier using " + settingsInterface.CertificateStoreName + " certificate store");
        var processVerifierPE = new PeAuthenticodeVerifier()
        {
            Constraints = new TrustedStoreConstraint(CertificateStoreFactory.Create(new CertificateStoreSettings(settingsInterface.CertificateStoreName))),
        };
        this._Logger?.Info("RemoteManagerPlugin - Creating elevated pipe security");

        // Create pipeSecurity settings
        var elevatedPipeSecurity = PipeSecuritySettings.CreateElevatedPipeSecurity();
        var unelevatedPipeSecurity = PipeSecuritySettings.CreateUnelevatedPipeSecurity();
        // Both settings share one Authenticode verifier tied to the trusted certificate store, so
        // a peer process on either pipe must pass the same signature check; only the pipe access
        // rules differ.
        var elevPipeSecuritySettings = new PipeSecuritySettings(
            processVerifierPE,
            elevatedPipeSecurity,
            Torritix.RPC.Transport.Security.NamedPipeTransportSecurity.AuthenticateNoVerify);
        var unelevPipeSecuritySettings = new PipeSecuritySettings(
            processVerifierPE,
            unelevatedPipeSecurity,
            Torritix.RPC.Transport.Security.NamedPipeTransportSecurity.AuthenticateNoVerify);

        var logSettings = this._Agent.ApplicationSettings.GetSettings<LogSettings>();
        var pipeTrace = this._Agent.CreateLogger("PIPETRCE", typeof(PipeTransportFactories));
        PipeTransportFactories peerTransportFactories = new PipeTransportFactories(
            pipeTrace,
            elevPipeSecuritySettings,
            $"{settingsInterface.ElevatedPipeName}",
            unelevPipeSecuritySettings,
            $"{settingsInterface.UnelevatedPipeName}",
            logSettings is not null && logSettings.EnableRPCLogs);

        // The peer connection manager and the transport factories must exist before
        // PluginManagement, which takes both; the same factories serve elevated and unelevated
        // pipes, so a peer reaches this agent on either pipe name from the settings plugin.
        _PeerConnectionManager = new PeerConnectionManager(
            logger: this._Agent.CreateLogger("PEERMNGT", typeof(PeerConnectionManager)),
            transportFactories: peerTransportFactories,
            myPeerDeets: peerDeets,
            connectionTimeout: this._UnifiedAgentConfig!.ConnectionTimeout);
        var rpmReg = new RPMRegistrations(this._Agent.ApplicationRegistry, this._Agent.RegPathAppProduct, this._Agent.CreateLogger("RPMREG", typeof(RPMRegistrations)));
        _PluginManagement = new PluginManagement(peerTransportFactories, this._PeerConnectionManager, rpmReg, this._Agent.CreateLogger("PLUGMNGT", typeof(PluginManagement)), peerDeets, settingsInterface.CertificateStoreName);
        _PluginManagement.RemotePluginPublishedEvent += OnPluginPublishedEvent;
        _PluginManagement.RemotePluginLostEvent += OnPluginLostEvent;
        _PluginManagement.RpcSystemAvailableEvent += OnRpcSystemAvailableEvent;
        _PluginManagement.RpcSystemUnavailableEvent += OnRpcSystemUnavailableEvent;
        _PluginManagement.PeerConnectedEvent += OnPeerConnectedEvent;
        _PluginManagement.PeerDisconnectedEvent += OnPeerDisconnectedEvent;
        _PluginManagement.ClientRegisteredEvent += OnClientRegisteredEvent;
        // The accessor base class reads the same PluginManagement instance this plugin owns and
        // disposes.
        base.PluginManagement = _PluginManagement;

        _PluginPublisher = new PluginPublisher<IAgentPlugin>(
            peerDeets,
            _UnifiedAgentConfig,
            this._Agent!.PluginManager,
            _PluginManagement,
            this._Agent.ApplicationSettings,
            rpmReg,
            _Platform.IsRunningPrivileged(),
            logger: this._Agent.CreateLogger("PLGINPUB", typeof(PluginPublisher<IAgentPlugin>)));

        _DynamicPluginGenerator = new DynamicAgentPluginGenerator(
            agent: this._Agent,
            pluginManagement: this._PluginManagement,
            myOwnPeerDeets: peerDeets,
            logger: this._Agent.CreateLogger("DYNPLGEN", typeof(DynamicAgentPluginGenerator)),
            extractionBasePath: "DebugAgentDynamicPlugin");
        this._Agent.PluginManager.RegisterDynamicPluginResolver(_DynamicPluginGenerator);
        // Start runs last, after every forwarding handler is attached and the dynamic resolver is
        // registered, so no publish, connect or availability event raised on start is lost before
        // this plugin can forward it.
        _PluginManagement.Start();
    }

    /// <summary>
    /// Method for stopping this plugin
    /// </summary>
    public void OnStopPlugin()
    {
        // Stopping is the same as disposing, so a stopped plugin cannot be started again.
        this.Dispose();
    }

    /// <summary>
    /// Raised whenever a new client has been connected.
    /// </summary>
    public event EventHandler<AgentDeets>? NewClientRegisteredEvent;

    /// <summary>
    /// Gets a value indicating whether the RPC system is available.
    /// </summary>
    public bool RpcSystemAvailable { get; private set; }

    /// <summary>
    /// Event raised when the RPC system becomes available.
    /// </summary>
    public event EventHandler? RpcSystemAvailableEvent;

    /// <summary>
    /// Event raised when the RPC system becomes unavailable.
    /// </summary>
    public event EventHandler? RpcSystemUnavailableEvent;

    /// <summary>
    /// Raised when a remote plugin has been published.
    /// </summary>
    /// <remarks>
    /// Event indicates the completion of publishing.
    /// </remarks>
    public event EventHandler<PublishedPluginInfo>? RemotePluginPublishedEvent;

    /// <summary>
    /// Raised when a remote plugin is no longer available.
    /// </summary>
    /// <remarks>
    /// Event indicates the completion of un-publishing.
    /// </remarks>
    public event EventHandler<PublishedPluginInfo>? RemotePluginLostEvent;

    /// <summary>
    /// Raised when a peer is connected.
    /// </summary>
    public event EventHandler<AgentDeets>? PeerConnectedEvent;

    /// <summary>
    /// Raised when a peer is disconnected.
    /// </summary>
    public event EventHandler<AgentDeets>? PeerDisconnectedEvent;

    /// <summary>
    /// Raised when a peer connect has failed.
    /// </summary>
    public event EventHandler<AgentDeets>? PeerConnectFailedEvent;

    /// <summary>
    /// Forwarding events
    ///  * uses plugin deets instead.
    /// </summary>
    /// <param name="sender">object this even handler is assigned to.</param>
    /// <param name="info">deets of the published plugin.</param>
    private void OnPluginPublishedEvent(object? sender, PublishedPluginInfo info)
    {
        // Each forwarder re-raises with this plugin as sender, so subscribers never see the
        // internal PluginManagement object.
        this.RemotePluginPublishedEvent?.Invoke(this, info);
    }

    /// <summary>
    /// Forwarding events
    ///  * uses plugin deets instead.
    /// </summary>
    /// <param name="sender">object this even handler is assigned to.</param>
    /// <param name="info">deets of the lost plugin.</param>
    private void OnPluginLostEvent(object? sender, PublishedPluginInfo info)
    {
        this.RemotePluginLostEvent?.Invoke(this, info);
    }

    /// <summary>
    /// Forwarding event.
    /// </summary>
    /// <param name="sender">object this even handler is assigned to.</param>
    /// <param name="e">event arguments.</param>
    private void OnRpcSystemAvailableEvent(object? sender, EventArgs e)
    {
        this.RpcSystemAvailable = true;
        this.RpcSystemAvailableEvent?.Invoke(this, e);
    }

    /// <summary>
    /// Forwarding event.
    /// </summary>
    /// <param name="sender">object this even handler is assigned to.</param>
    /// <param name="e">event arguments.</param>
    private void OnRpcSystemUnavailableEvent(object? sender, EventArgs e)
    {
        this.RpcSystemAvailable = false;
        this.RpcSystemUnavailableEvent?.Invoke(this, e);
    }

    /// <summary>
    /// Forwarding event
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="peerDeets">deets on the connected peer</param>
    private void OnPeerConnectedEvent(object? sender, AgentDeets peerDeets)
    {
        this.PeerConnectedEvent?.Invoke(this, peerDeets);
    }

    /// <summary>
    /// Forwarding event
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="peerDeets">deets on the disconnected peer</param>
    private void OnPeerDisconnectedEvent(object? sender, AgentDeets peerDeets)
    {
        this.PeerDisconnectedEvent?.Invoke(this, peerDeets);
    }

    /// <summary>
    /// Forwarding event.
    /// </summary>
    /// <param name="sender">event sender.</param>
    /// <param name="agentDeets">new Agent info.</param>
    private void OnClientRegisteredEvent(object? sender, AgentDeets agentDeets)
    {
        // Unlike the other forwarders, this one fires asynchronously and does not wait, so a slow
        // subscriber cannot hold up the PluginManagement thread that reports the registration.
        this.NewClientRegisteredEvent?.AsyncFireAndForget(this, agentDeets, CancellationToken.None, null);
    }

    /// <summary>
    /// This method is used request that the RemoteManagerPlugin return an interface to the caller.
    /// </summary>
    /// <param name="interfaceType">type of interface requested.</param>
    /// <param name="pluginInfo">plugin deets.</param>
    /// <returns>an required interface object on the given plugin.</returns>
    public ValueTask<object?> GetInterfaceAsync(Type interfaceType, PublishedPluginInfo pluginInfo)
    {
        // These query and connect methods assume OnStartPlugin has run and Dispose has not; before
        // start or after dispose _PluginManagement is null and the call throws.
        return _PluginManagement!.GetInterfaceAsync(interfaceType, pluginInfo);
    }

    /// <summary>
    /// Get the record of a plugin that matches the given Guid.
    /// </summary>
    /// <param name="pluginId">Id of the type of plugins being requested.</param>
    /// <returns>information about the matching plugin.</returns>
    public ValueTask<PublishedPluginInfo?> GetPluginInfoAsync(Guid pluginId)
    {
        return _PluginManagement!.GetPluginInfoAsync(pluginId);
    }

    /// <summary>
    /// Get a records of all Plugins that match the given interface type.
    /// </summary>
    /// <param name="interfaceType">a type of plugins being requested.</param>
    /// <returns>list of similar plugins available from unique agents.</returns>
    public ValueTask<List<PublishedPluginInfo>?> GetPluginInfoAsync(Type interfaceType)
    {
        return _PluginManagement!.GetPluginInfoAsync(interfaceType);
    }

    /// <summary>
    /// Determine if plugins matching the specified plugin GUID are available.
    /// </summary>
    /// <param name="pluginId">Id of the plugin being requested.</param>
    /// <returns>An awaitable task indicating whether the plugin is available.</returns>
    public ValueTask<bool> IsPluginAvailableAsync(Guid pluginId)
    {
        return _PluginManagement!.IsPluginAvailableAsync(pluginId);
    }

    /// <summary>
    /// Determine if plugins matching the specified plugin type are available.
    /// </summary>
    /// <param name="interfaceType">a type of plugins being requested.</param>
    /// <returns>An awaitable task indicating whether the plugin is available.</returns>
    public ValueTask<bool> IsPluginAvailableAsync(Type interfaceType)
    {
        return _PluginManagement!.IsPluginAvailableAsync(interfaceType);
    }

    /// <summary>
    /// Determine if the specified peer is connected to this peer.
    /// </summary>
    /// <param name="peerDeets">Peer Details of a remote Agent.</param>
    /// <returns>true if the specified peer is connected; otherwise, false</returns>
    public bool IsPeerConnected(AgentDeets peerDeets)
    {
        return _PluginManagement!.IsPeerConnected(peerDeets);
    }

    /// <summary>
    /// Request a connection to another peer.
    /// </summary>
    /// <param name="peerDeets">Peer Details of a remote Agent.</param>
    /// <param name="cancellationToken">A token that can be used to request cancellation of this operation.</param>
    public void RequestConnectToPeer(AgentDeets peerDeets, CancellationToken cancellationToken)
    {
        _PluginManagement!.RequestConnectToPeer(peerDeets, cancellationToken);
    }

    /// <summary>
    /// Gets a value indicating whether this instance has been disposed.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has been disposed; otherwise, <c>false</c>.
    /// </value>
    public bool IsDisposed { get; private set; } = false;

    /// <summary>
    /// Performs object cleanup.
    /// </summary>
    /// <param name="disposing"><c>true</c> if disposing; otherwise <c>false</c></param>
    protected virtual void Dispose(bool disposing)
    {
        // A second Dispose returns at once, so handlers are not detached twice and managers are
        // not disposed twice.
        if (this.IsDisposed)
        {
            return;
        }

        if (disposing)
        {
            if (this._DynamicPluginGenerator is not null)
            {
                this._Agent!.PluginManager?.UnregisterDynamicPluginResolver(this._DynamicPluginGenerator);
            }

            if (this._PluginManagement is not null)
            {
                // Detaching each handler before disposing PluginManagement means no event raised
                // during its shutdown is forwarded to callers of a plugin that is going away.
                this._PluginManagement.RemotePluginPublishedEvent -= OnPluginPublishedEvent;
                this._PluginManagement.RemotePluginLostEvent -= OnPluginLostEvent;
                this._PluginManagement.RpcSystemAvailableEvent -= OnRpcSystemAvailableEvent;
                this._PluginManagement.RpcSystemUnavailableEvent -= OnRpcSystemUnavailableEvent;
                this._PluginManagement.PeerConnectedEvent -= OnPeerConnectedEvent;
                this._PluginManagement.PeerDisconnectedEvent -= OnPeerDisconnectedEvent;
                this._PluginManagement.ClientRegisteredEvent -= OnClientRegisteredEvent;
                this._PluginManagement.Dispose();
                this._PluginManagement = null;
            }

            if (_PeerConnectionManager is not null)
            {
                // PluginManagement was given this same connection manager and may already have
                // disposed it, so its own flag is checked first.
                if (!this._PeerConnectionManager.IsDisposed)
                {
                    this._PeerConnectionManager.Dispose();
                }

                this._PeerConnectionManager = null;
            }

            this._PluginPublisher?.Dispose();
            this._PluginPublisher = null;
            // Dropping the agent and logger lets them be collected even if a caller keeps a
            // reference to this plugin.
            this._Agent = null;
            this._Logger = null;
        }

        // The flag is set even when called without disposing, so OnStartPlugin and later Dispose
        // calls do nothing from here on.
        this.IsDisposed = true;
    }

    /// <summary>
    /// Performs object cleanup.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(disposing: true);
        // No finalizer exists here, but suppressing it keeps a derived class with one from running
        // cleanup again.
        GC.SuppressFinalize(this);
    }
}
