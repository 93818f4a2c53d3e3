namespace Torritix.ModelManagement.Framework.PolicyPlugin
{
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Common.Annotations;
    using Torritix.Client.Framework.Common.Extensions;
    using Torritix.Client.Framework.Common.PluginConditions;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;
    using Torritix.ModelManagement.Framework.Utilities;
    using Torritix.Policy.Manager.Common;
    using Torritix.Policy.Manager.Interfaces;
    using Microsoft;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Primitives;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// This class provides a sample policy based on the plugin framework.
    /// It abstracts the complexity of switching policy managers by providing a common contract.
    /// </summary>
    [Plugin(PluginId, PluginName, Version = PluginVersion, Description = PluginDescription, OrderGroup = PluginOrderGroupType.None)]
    public class PolicyPlugin : IAgentPlugin, IFrameworkPlugin, IProAIStudioPolicy, IFrameworkPluginConditionNotification, IDisposableObservable, IDisposable
    {
        private readonly ILog _log;
        private readonly CancellationTokenSource _cts = new();
        private readonly object _policyLock = new();
        private readonly IAgent _agent;
        private const string PluginName = "PolicyPlugin";
        private const string PluginId = "{CB850742-F0E8-48B6-B99A-EFD5A2049EF5}";
        private const string PluginVersion = "1.0.0.0";
        private const string PluginDescription = "PolicyPlugin for Torritix Model Management Framework.";
        private const string LogId = "DPAISPolicy";
        private readonly AgentPluginInfo _agentPluginInfo;
        private readonly object _initializeLock = new();
        private IPolicyManager _policyManager;
        private PluginCondition _pluginCondition;
        private const string PolicySection = "ProAIStudio";
        private readonly ProAIStudioPolicy _policy = new();
        private IDisposable? _changeTokenRegistrations;
        private readonly DebugEx _debugEx;
        private IReadOnlyList<string> _allowedApplications;
        private IReadOnlyList<string> _allowedDomains;
        private IReadOnlyList<string> _pinnedApplicationCertificates;
        private IReadOnlyList<string> _tokens;

        public event EventHandler? PluginConditionChangeHandler;
        public event EventHandler? PolicyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyPlugin"/> class.
        /// </summary>
        /// <param name="agent">
        /// Reference to the agent instance.
        /// </param>
        public PolicyPlugin(
            IAgent agent)
        {
            _agent = agent;
            _log = _agent.CreateLogger(LogId, typeof(PolicyPlugin));
            _agent.PluginManager.PluginsStarted += PluginManager_PluginsStarted;
            _agentPluginInfo = new AgentPluginInfo()
            {
                PluginGuid = Guid.Parse(PluginId),
                PluginVersion = PluginVersion,
                PluginName = PluginName,
                PluginDescription = PluginDescription,
                PluginEnabled = true
            };
            _debugEx = new DebugEx(_log);
            _pluginCondition = new PluginInitializingCondition();

        }

        /// <summary>
        /// Gets a dynamically created agent plugin information of this plugin.
        /// </summary>
        /// <returns> Returns the agent plugin information of this plugin.
        /// </returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return this._agentPluginInfo;
        }

        /// <summary>
        /// This is called when the plugin is being registered during agent startup.
        /// </summary>
        public void OnStartPlugin()
        {
            InitializePolicyPlugin();
        }

        /// <summary>
        /// This is called when the plugin is being stopped during agent shutdown.
        /// </summary>
        public void OnStopPlugin()
        {
            if (_policyManager is IFrameworkPluginConditionNotification policyManager)
            {
                policyManager.PluginConditionChangeHandler -= OnPluginConditionChangeHandler;
            }

            _agent.PluginManager.PluginsStarted -= PluginManager_PluginsStarted;
        }

        /// <summary>
        /// This method is called to get the current condition of this plugin.
        /// </summary>
        /// <returns>
        /// The current condition of this plugin.
        /// </returns>
        public Task<PluginCondition> CurrentConditionAsync()
        {
            return Task.FromResult(_pluginCondition);
        }

        /// <summary>
        /// Gets a value indicating whether the web server is enabled.
        /// </summary>
        public bool WebServerEnabled
        {
            get
            {
                // Every getter takes the same lock as ReadPolicy and checks readiness first, so it
                // throws InvalidOperationException until the manager is Running.
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return ConvertPolicyBooleanValue(_policy.EnableWebServer);
                }
            }
        }

        /// <summary>
        ///     Gets all allowed applications, including skipping validation of allowed applications via '*' all apps are allowed.
        /// </summary>
        public IReadOnlyList<string> AllowedApplications
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return _allowedApplications;
                }
            }

            private set
            {
                this._allowedApplications = value;
            }
        }

        /// <summary>
        ///     Gets all allowed domains for the web server.
        /// </summary>
        public IReadOnlyList<string> AllowedDomains
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return _allowedDomains;
                }
            }

            private set
            {
                this._allowedDomains = value;
            }
        }

        /// <summary>
        ///     Gets the server listener port for the web server.
        /// </summary>
        public int ServerListenerPort
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return _policy.Port;
                }
            }
        }

        /// <summary>
        ///     Gets the rate limit (requests per second) for the web server.
        /// </summary>
        public int WebServerRateLimit
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return _policy.WebServerRateLimit;
                }
            }
        }

        /// <summary>
        ///     Gets the pinned application certificates (thumbprints).
        /// </summary>
        public IReadOnlyList<string> PinnedApplicationCertificates
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return _pinnedApplicationCertificates;
                }
            }

            private set
            {
                this._pinnedApplicationCertificates = value;
            }
        }

        /// <summary>
        ///     Gets/Sets a list of market/Canonical names that can be used to reference this DPAISPrivateAPIs.
        /// </summary>
        public IReadOnlyList<string> Tokens
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return _tokens;
                }
            }

            set
            {
                this._tokens = value;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether unsigned applications are allowed.
        /// </summary>
        public bool AllowUnsignedApplications
        {
            get
            {
                lock (_policyLock)
                {
                    ThrowIfNotReady();
                    return ConvertPolicyBooleanValue(_policy.AllowUnsignedApplications);
                }
            }
        }

        /// <summary>
        /// This method checks if the policy plugin condition is ready.
        /// </summary>
        private void ThrowIfNotReady()
        {
            if (_policyManager == null ||
               (_pluginCondition is not PluginRunningCondition))
            {
                throw new InvalidOperationException("Policy plugin is not ready.");
            }
        }

        /// <summary>
        /// This will execute when dmf-manager fully initialized.
        /// </summary>
        /// <param name="sender">The object sender.</param>
        /// <param name="e">PluginsStarted event args.</param>
        private void PluginManager_PluginsStarted(object sender, PluginsStartedEventArgs e)
        {
            if (e.ChangedPlugins.OfType<IPolicyManager>().Any())
            {
                InitializePolicyPlugin();
            }
        }

        /// <summary>
        /// This method initializes the policy plugin.
        /// </summary>
        private void InitializePolicyPlugin()
        {
            lock (_initializeLock)
            {
                // Initialization can be reached twice, from OnStartPlugin and from PluginsStarted;
                // once a policy manager has been found, any later call returns here so the
                // condition handler is never subscribed twice.
                if (_policyManager != null)
                {
                    return;
                }

                _policyManager = _agent.PluginManager.FindPluginByType<IPolicyManager>();

                // When no policy manager is registered yet, the field stays null and a later
                // PluginsStarted event that carries an IPolicyManager retries the lookup.
                if (_policyManager == null)
                {
                    return;
                }
                if (_policyManager is IFrameworkPluginConditionNotification policyManager)
                {
                    policyManager.PluginConditionChangeHandler += OnPluginConditionChangeHandler;
                }
            }
            _log.Trace($"{nameof(InitializePolicyPlugin)} - Initializing Policy Plugin.");
            // This call is not awaited, so startup does not block on the manager's condition; its
            // exceptions are logged inside the method rather than thrown to the caller.
            CheckPolicyPluginCurrentConditionAsync();
        }

        /// <summary>
        /// This method finalizes the initialization of the policy manager and sets up the configuration.
        /// </summary>
        private void FinalizePolicyManagerInitialization()
        {
            lock (_initializeLock)
            {
                // Condition changes can call this repeatedly, but only one reload-token
                // registration is kept, so each configuration change triggers a single ReadPolicy.
                if (_changeTokenRegistrations != null)
                {
                    return;
                }

                var policyManagerConfiguration = _policyManager.Configuration;
                if (policyManagerConfiguration == null)
                {
                    // Without a configuration, no registration is made, so the next Running
                    // notification from the manager tries again.
                    _log.Info($"{nameof(PolicyPlugin)}.{nameof(OnStartPlugin)} - ProAIStudioPolicy configuration is null.");
                    return;
                }

                // ChangeToken.OnChange asks for a fresh reload token after every change, so each
                // later configuration reload calls ChangeDetected without any re-registration
                // here.
                _changeTokenRegistrations = ChangeToken.OnChange(() => policyManagerConfiguration.GetReloadToken(), ChangeDetected);
            }
            // The first read happens outside the initialize lock because ReadPolicy takes the
            // policy lock and raises PolicyChanged.
            ReadPolicy();
        }

        /// <summary>
        /// This method checks the current condition of the policy plugin asynchronously.
        /// </summary>
        private async Task CheckPolicyPluginCurrentConditionAsync()
        {
            try
            {
                if (_policyManager == null)
                {
                    return;
                }

                if (_policyManager is IFrameworkPluginConditionNotification policyManager)
                {
                    // The manager's condition is copied onto this plugin, so readers are refused
                    // until the manager itself reports Running.
                    var currentCondition = await policyManager.CurrentConditionAsync().ConfigureAwait(false);
                    if (currentCondition is PluginRunningCondition)
                    {
                        // Finalizing runs before the condition is published as Running, so by the
                        // time ThrowIfNotReady lets a reader through, the first policy read has
                        // normally already filled the lists.
                        FinalizePolicyManagerInitialization();
                    }

                    _pluginCondition = currentCondition;
                }
            }
            catch (Exception ex)
            {
                _log.Error($"{nameof(CheckPolicyPluginCurrentConditionAsync)} - Exception: {ex}");
            }
        }

        /// <summary>
        /// This method handles the event when the plugin condition changes.
        /// </summary>
        private void OnPluginConditionChangeHandler(object sender, EventArgs e)
        {
            // The condition check is started and not awaited; listeners are told of the change
            // right away and may see the previous condition.
            CheckPolicyPluginCurrentConditionAsync();
            // Fire and forget the PluginConditionChangeHandler event
            PluginConditionChangeHandler.AsyncFireAndForget(this, EventArgs.Empty, _cts.Token, _log);
        }

        /// <summary>
        /// This method detects changes and reads the policy again.
        /// </summary>
        private void ChangeDetected()
        {
            _log.Trace("In PolicyPlugin.ChangeDetected");
            ReadPolicy();
        }

        /// <summary>
        /// This method reads the policy from the configuration.
        /// </summary>
        private void ReadPolicy()
        {
            string[] GetStringParts(string value)
            {
                return value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            }

            try
            {
                lock (_policyLock)
                {
                    _log.Trace($"{nameof(PolicyPlugin)}.{nameof(ReadPolicy)}: reading {nameof(ProAIStudioPolicy)} configuration from section {PolicySection}.");

                    _log.Debug($"{PluginName}{nameof(ReadPolicy)} - Current Policy: {_policy}.");

                    // With no policy manager the section is null, nothing is bound, and the last
                    // read values stay in place.
                    var section = _policyManager?.Configuration.GetSection(PolicySection);

                    // Binding goes into a new instance, so keys missing from the section take the
                    // class defaults instead of keeping earlier values.
                    var localPolicy = new ProAIStudioPolicy();

                    if (section != null)
                    {
                        section.Bind(localPolicy);

                        // Fields are copied onto the existing _policy instance while the policy
                        // lock is held, so readers never see a half-updated policy.
                        _policy.AllowedApplications = localPolicy.AllowedApplications;
                        _policy.AllowedDomains = localPolicy.AllowedDomains;
                        _policy.Tokens = localPolicy.Tokens;
                        _policy.PinnedApplicationCertificates = localPolicy.PinnedApplicationCertificates;
                        _policy.Port = localPolicy.Port;
                        _policy.WebServerRateLimit = localPolicy.WebServerRateLimit;
                        _policy.EnableWebServer = localPolicy.EnableWebServer;
                        _policy.AllowUnsignedApplications = localPolicy.AllowUnsignedApplications;

                        // Each comma-separated value is split with empty entries dropped and
                        // whitespace trimmed, for example " a, ,b " becomes ["a", "b"]; an empty
                        // value gives an empty list.
                        AllowedApplications = GetStringParts(_policy.AllowedApplications);
                        AllowedDomains = GetStringParts(_policy.AllowedDomains);
                        Tokens = GetStringParts(_policy.Tokens);
                        PinnedApplicationCertificates = GetStringParts(_policy.PinnedApplicationCertificates);
                    }

                    _log.Trace($"PolicyPluginReadPolicy - Successfully read {nameof(ProAIStudioPolicy)} Configuration from section {PolicySection}.");
                    _log.Debug($"{PluginName}{nameof(ReadPolicy)} - Policy: {_policy}.");
                }
                // Listeners are notified outside the lock and without waiting, so a handler that
                // reads the properties cannot deadlock on _policyLock.
                PolicyChanged.AsyncFireAndForget(this, EventArgs.Empty, _cts.Token, _log);
            }
            catch (Exception ex)
            {
                // A bind failure is only logged, and PolicyChanged is not raised for that read.
                _log.Error(ex, $"{nameof(ReadPolicy)} - Failed to bind {nameof(ProAIStudioPolicy)} Configuration.");
            }
        }

        /// <summary>
        /// This method converts the policy value to boolean.
        /// </summary>
        /// <param name="originalValue">int</param>
        /// <returns></returns>
        private static bool ConvertPolicyBooleanValue(int originalValue)
        {
            // Policy flags are integers: any positive value means true, while zero and negative
            // values mean false.
            if (originalValue > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The protected dispose method.
        /// </summary>
        /// <param name="disposing"> Whether to dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                return;
            }

            // Cancelling the token source stops pending fire-and-forget event notifications from
            // running after disposal.
            _cts?.Cancel();
            _changeTokenRegistrations?.Dispose();
            // Clearing the manager makes ThrowIfNotReady refuse every later property read.
            _policyManager = null;
            this.IsDisposed = true;
        }

        /// <summary>
        /// This implemented Dispose method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            /* Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            */
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Current policy
    /// </summary>
    public class ProAIStudioPolicy
    {
        public override string ToString()
        {
            return
                $"ProAIStudioPolicy:\n" +
                $"  EnableWebServer: {this.EnableWebServer}\n" +
                $"  AllowedApplications: {this.AllowedApplications}\n" +
                $"  AllowedDomains: {this.AllowedDomains}\n" +
                $"  Tokens: {this.Tokens}\n" +
                $"  PinnedApplicationCertificates: {this.PinnedApplicationCertificates}\n" +
                $"  AllowUnsignedApplications: {this.AllowUnsignedApplications}\n" +
                $"  Port: {this.Port}\n" +
                $"  WebServerRateLimit: {this.WebServerRateLimit}";
        }

        /// <summary>
        /// These defaults are used for any key the section leaves out: the server is on, every list
        /// is "*", unsigned applications are allowed, port 8553 and a rate limit of 5.
        /// </summary>
        public int EnableWebServer { get; set; } = 1;

        public string AllowedApplications { get; set; } = "*";

        public string AllowedDomains { get; set; } = "*";

        public string Tokens { get; set; } = "*";

        public string PinnedApplicationCertificates { get; set; } = "*";

        public int AllowUnsignedApplications { get; set; } = 1;

        public int Port { get; set; } = 8553;

        public int WebServerRateLimit { get; set; } = 5;
    }
}
