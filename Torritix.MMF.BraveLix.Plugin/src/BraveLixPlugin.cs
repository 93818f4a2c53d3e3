using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;
using Torritix.MMF.BraveLix.Server;
using Torritix.MMF.BraveLix.Server.Factories;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Torritix.MMF.BraveLix;


[Plugin("{D2A27607-3943-476A-84B5-ADE14761D962}", "BraveLixPlugin", Version = "1.0.0.0", Description = "Exposes OpenAI API as a local server")]
[Descriptor(Description = "Exposes OpenAI API as a local server")]
[Publisher(Name = "Torritix Inc.", Website = "https://torritix.com", Support = "Support OpenAI server plugin")]
[PluginRequires(Id = "{fd45b958-7129-46fb-9634-d01d7c68a46c}", Version = "1.0.0.0", AllowDynamicResolving = false)]
[PublishedInterface(typeof(BraveLixPlugin))]
public class BraveLixPlugin : BaseAgentPlugin
{
    private const string PLUGIN_ID = "{D2A27607-3943-476A-84B5-ADE14761D962}";
    private const string PLUGIN_NAME = "BraveLixPlugin";
    private const string PLUGIN_VERSION = "1.0.0.0";
    private const string PLUGIN_DESCRIPTION = "Exposes OpenAI API as a local server";
    private const string PUBLISHER_COMPANY = "Torritix Inc.";
    private const string PUBLISHER_WEBSITE = "https://torritix.com";
    private const string PUBLISHER_SUPPORT = "Support OpenAI server plugin";
    // Use PLUGIN_NAME in log id
    private const string LOG_ID = "BraveLixPlugin";

    private readonly IAgent _agent;
    private readonly ILog _log;

    // This object will be used to get the policy info from the PPAPI
    private IProAIStudioPolicy _aiPolicyPlugin;
    // store the running host so we can stop it
    private IHost _host;
    private CancellationTokenSource _cts;
    private bool _previousWebServerEnabled;

    public bool ServerStarted { get; private set; }

    // agent plugin's information that are going to fill the entries in agent's state.json
    private readonly Lazy<AgentPluginInfo> _agentPluginInfo = new(() =>
        new AgentPluginInfo
        {
            PluginGuid = new Guid(PLUGIN_ID),
            PluginName = PLUGIN_NAME,
            PluginVersion = PLUGIN_VERSION,
            PluginDescription = PLUGIN_DESCRIPTION
        });

    /// <summary>
    /// "BraveLix" is handed to the base class; the logger uses PLUGIN_NAME.
    /// </summary>
    public BraveLixPlugin(IAgent agent) : base(agent, "BraveLix")
    {
        _agent = agent;
        _log = agent.CreateLogger(PLUGIN_NAME, typeof(BraveLixPlugin));

        _host = null;

    }

    /// <summary>
    /// This object is the resource id for this agent plugin that will be used by PPAPI to identify the plugin.
    /// </summary>
    public static PluginId Id => (PluginId)new Guid(PLUGIN_ID);

    public override AgentPluginInfo GetAgentPluginInfo()
    {
        return _agentPluginInfo.Value;
    }

    /// <summary>
    ///     This will get called during PluginsManager.StartPlugins()
    ///     After this returns, the plugin is supposed to be working
    /// </summary>
    protected override void OnPluginStarting()
    {

        base.OnPluginStarting();

        // load the configuration used to create the policy plugin
        var builder = new ConfigurationBuilder()
            .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);

        var config = builder.Build();

        var policyPluginFactory = new PolicyPluginFactory(_agent.PluginManager, config);
        _aiPolicyPlugin = policyPluginFactory.Create();

        // Captured before subscribing so the first PolicyChanged event is compared against the
        // state at startup.
        _previousWebServerEnabled = _aiPolicyPlugin.WebServerEnabled;

        // Subscribe to the PolicyChanged event.
        _aiPolicyPlugin.PolicyChanged += PolicyPluginOnPolicyChanged;
        // if WebServerEnabled is true, start the server
        if (_previousWebServerEnabled)
        {
            _log.Info("WebServerEnabled is true at startup. Starting server...");
            // Fire-and-forget server startup to avoid blocking the plugin lifecycle
            _ = Task.Run(async () =>
            {
                try
                {
                    // Start the server
                    await StartServerAsync().ConfigureAwait(false);
                    // Set only after StartServerAsync returns, which follows host shutdown, so
                    // while the server runs ServerStarted stays false.
                    ServerStarted = true;
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    _log.Fatal(
                        "The configured port is already in use by another application. The local REST server cannot start.",
                        ex);
                    
                }
                catch (Exception ex)
                {
                    _log.Fatal(ex.Message, ex);
                }
            });
        }
        else
        {
            _log.Info("WebServerEnabled is false at startup. Server will not be started.");
        }
    }
    /// <summary>
    /// Handles changes to the policy, starting or stopping the server as needed.
    /// </summary>
    private async void PolicyPluginOnPolicyChanged(object sender, EventArgs e)
    {
        // The handler is async void, so anything escaping here would go unobserved; this catch
        // keeps errors from leaving the event.
        try
        {
            // Compares against the last value seen rather than ServerStarted, so repeated events
            // carrying the same flag do nothing.
            if (_aiPolicyPlugin.WebServerEnabled == _previousWebServerEnabled)
            {
                // If WebServerEnabled didn't change then there is nothing to do.
                return;
            }
            // Recorded before starting, since the start below awaits until the host shuts down;
            // the same value arriving again is treated as no change and nothing is retried.
            _previousWebServerEnabled = _aiPolicyPlugin.WebServerEnabled;

            // Relies on _host, which is set while the server runs, so a disable during that time
            // reaches the stop branch.
            if (_aiPolicyPlugin.WebServerEnabled && _host == null)
            {
                _log.Info("Policy change detected: WebServerEnabled changed to true. Starting server...");
                // Start the server and wait for it to get started
                try
                {
                    await StartServerAsync().ConfigureAwait(false);
                    ServerStarted = true;
                }
                catch (Exception ex)
                {
                    _log.Fatal("Error starting server after policy change: " + ex.Message, ex);
                }
            }
            else if (!_aiPolicyPlugin.WebServerEnabled && _host != null)
            {
                _log.Info("Policy change detected: WebServerEnabled changed to false. Stopping server...");
                await StopServerAsync().ConfigureAwait(false);
                ServerStarted = false;
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception thrown by the PolicyPluginOnPolicyChanged event handler: " + ex.Message);
        }
    }

    /// <summary>
    /// Asynchronously starts the server based on the current policy configuration.
    /// If the server is already running, the request is ignored.
    /// If the server policy setting is not enabled, the server will not start.
    /// </summary>
    private async Task StartServerAsync()
    {
        try
        {
            Console.WriteLine("Attempting to start server");

            // A non-null host means a start already got this far; the field is cleared only by
            // StopServerAsync.
            if (_host != null)
            {
                _log.Info("Server is already running. Start request ignored.");
                return;
            }

            if (!_aiPolicyPlugin.WebServerEnabled)
            {
                _log?.Fatal("EnableWebServer policy is set to false. Aborting BraveLix Startup");
                return;
            }

            _log?.Info("EnableWebServer policy is set to true. Continuing BraveLix Startup");

            // If there's no previous server, create a CTS for graceful or forced shutdown.
            _cts = new CancellationTokenSource();

            // 8553 is the default whenever neither the policy nor appsettings.json gives a port.
            int port = 8553;
            // A port of zero or below from the policy counts as unset and falls through to the
            // configuration file.
            if (_aiPolicyPlugin?.ServerListenerPort > 0)
            {
                port = _aiPolicyPlugin.ServerListenerPort;
                _log?.Info($"BraveLix: Using port {port} from policy.");
            }
            else
            {
                // Fallback to appsettings.json if policy doesn't provide a valid port.
                
                var builder = new ConfigurationBuilder()
                    .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                    .AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);

                var config = builder.Build();
                // A missing or null Policy:Port key yields 8553; a value that cannot be read as an
                // int makes GetValue throw.
                port = config.GetValue<int?>("Policy:Port") ?? 8553;
                _log?.Info($"BraveLix: Using port {port} from configuration or default (8553).");
            }

            // Extra safeguard: if _aiPolicyPlugin was non-null but returned invalid port, log it
            if (_aiPolicyPlugin != null && (_aiPolicyPlugin.ServerListenerPort <= 0))
            {
                _log?.Info($"Policy plugin returned an invalid port ({_aiPolicyPlugin.ServerListenerPort}); defaulting to 8553.");
            }

            // Creates a Generic Host (builder pattern) that sets up Kestrel to host your web server.
            //This typically includes configuration loading, logging setup, and environment detection before starting the web server.

            var hostBuilder = Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder()
                .ConfigureAppConfiguration((hostingContext, builder) =>
                {
                    builder.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);
                    builder.AddJsonFile($"appsettings.{hostingContext.HostingEnvironment.EnvironmentName}.json",
                        optional: true, reloadOnChange: true);
                })
                .ConfigureWebHostDefaults(webBuilder => { 
                    // The Startup gets the same policy instance, so the web app reads the live
                    // policy rather than a copy taken at start.
                    webBuilder.UseStartup(context => new Startup(context.Configuration, _agent, _log, _aiPolicyPlugin))
                    .UseUrls($"http://127.0.0.1:{port}/")
                    .UseKestrel(options => {
                         // ListenLocalhost sets Kestrel's endpoints explicitly, and those take
                         // priority over UseUrls; the server binds loopback only.
                         options.ListenLocalhost(port); // port from policy
                    }); });

            // Build and start the web host. Pass _cts.Token so you can stop it later.
            _host = hostBuilder.Build();
            
            // RunAsync only returns once the host shuts down, so ServerStarted and the listening
            // log below are reached only after the server stops, never while it serves.
            await _host.RunAsync(_cts.Token).ConfigureAwait(false);
            Console.WriteLine($"ELTETIA server is listening on http://localhost:{port}/");
            _log?.Info($"ELTETIA server is listening on http://localhost:{port}/");
        }
        catch (Exception ex)
        {
            // Any failure, including a cancelled or crashed RunAsync, leaves ServerStarted false;
            // _host is cleared so a later start can build a fresh host.
            ServerStarted = false;
            _host = null;
            throw new Exception("Error starting server", ex);
        }
    }

    /// <summary>
    /// Asynchronously stops the currently running server gracefully or forcefully by interrupting the current blocked startup thread.
    /// Ensures resources are released properly.
    /// </summary>
    private async Task StopServerAsync()
    {
        if (_host == null)
        {
            _log.Info("No running server instance found to stop.");
            return;
        }

        try
        {
            _log.Info("Attempting to stop the server gracefully...");

            // Cancel the running server using the CancellationTokenSource.
            if (_cts != null)
            {
                // Cancelling the token passed to RunAsync lets the pending start task finish
                // before the explicit StopAsync.
                await _cts.CancelAsync();
            }

            // Gives the host up to 15 seconds to shut down gracefully before it stops waiting.
            await _host.StopAsync(TimeSpan.FromSeconds(15)).ConfigureAwait(false);
            _log.Info("Server stopped gracefully.");
        }
        catch (Exception ex)
        {
            _log.Error("Error occurred while stopping the server.", ex);
        }
        finally
        {
            // Dispose of resources
            _host = null; // Ensure the host is nullified
            // Cleared in finally so the next start builds a fresh host and token even if stopping
            // threw.
            _cts?.Dispose();
            _cts = null;
        }
    }

    /// <summary>
    /// Disposes the plugin and unsubscribes from the policy change event.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // Unsubscribe from the PolicyChanged event.
        _aiPolicyPlugin.PolicyChanged -= PolicyPluginOnPolicyChanged;

        // Stop server in a blocking manner
        StopServerAsync().GetAwaiter().GetResult();

        // Dispose the host if it's not null (after stopping the server)
        _host?.Dispose();
        // StopServerAsync has already set _host to null, so the dispose call above has no host
        // left to act on.
        base.Dispose(disposing);
    }

    /// <summary>
    ///     This is called when framework calls StopPluginAsync method of this plugin
    /// </summary>
    public async Task OnStopPluginAsync()
    {
        // Unsubscribe from the PolicyChanged event.
        _aiPolicyPlugin.PolicyChanged -= PolicyPluginOnPolicyChanged;

        // it is called under a timeout lock, meaning it will timeout and understood that the plugin has already stopped
        //  if this function does not return within a certain time
        await StopServerAsync().ConfigureAwait(false);
    }
}
