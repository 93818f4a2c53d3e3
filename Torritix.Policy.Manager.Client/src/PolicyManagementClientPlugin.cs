using Torritix.Policy.Manager.Common;
using Microsoft.Extensions.Configuration;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Policy.Manager.Interfaces;

namespace Torritix.Policy.Manager.Client
{
    /// <summary>
    /// This plugin implements PolicyManagementClientPlugin API.
    /// </summary>
    [Plugin("{18E39A44-DD4D-4ED1-8264-383EDAE6FAF8}", "PolicyManagementClientPlugin", PluginOrderGroupType.Start,
        Version = "1.0.0", OrderGroup = default(PluginOrderGroupType))]
    [Descriptor(Description = "This plugin implements PolicyManagementClient Plugin.")]
    [Publisher(Name = "Example Vendor", Website = "https://www.vendor.example",
        Support = "https://www.vendor.example/support/")]
    public class PolicyManagementClientPlugin : IAgentPlugin, IPolicyAdapterManager
    {
        /// <summary>
        /// A locker object for critical sections syncronization.
        /// </summary>
        private readonly object _SyncObject = new object();

        /// <summary>
        ///     The framework log object to log important status and cases.
        /// </summary>
        private readonly ILog _Log;

        /// <summary>
        ///     The framework agent class that will give you access to change notifications pub/sub interface.
        /// </summary>
        private readonly IAgent _Agent;

        /// <summary>
        ///     Adapter discovery builder is a factory for Adapter discovery objects.
        /// </summary>
        private readonly IAdapterDiscoveryBuilder _AdapterDiscoveryBuilder;

        /// <summary>
        ///     Timed Reader Write Lock builder is a factory for Timed Reader Write Lock objects.
        /// </summary>
        private readonly ITimedReaderWriteLockBuilder _TimedReaderWriteLockBuilder;

        /// <summary>
        ///     An object exposing agent plugin information.
        /// </summary>
        private AgentPluginInfo _agentPluginInfo;

        /// <summary>
        ///     Left hand value for optional config change token.
        /// </summary>
        private ConfigurationReloadToken _ChangeToken = new ConfigurationReloadToken();

        /// <summary>
        ///     Reference to Policy management implementation instance.
        /// </summary>
        private IPolicyManagement _policyManagement;

        /// <summary>
        ///     Keeps last PluginCondition reported.
        /// </summary>
        private PluginCondition _pluginCondition;

        /// <summary>
        /// Creates the plugin with a default Policy Management instance.
        /// </summary>
        /// <param name="agent">Client framework agent.</param>
        public PolicyManagementClientPlugin(IAgent agent) : this(agent, null)
        { }

        /// <summary>
        ///     Plugin logic is defined here. Parameter is a DCF Client Agent shell.
        /// </summary>
        /// <param name="agent">Client framework agent.</param>
        /// <param name="policyManagement">
        /// Policy Management instance. If set to null Policy Management will be created with default parameters.
        /// </param>
        public PolicyManagementClientPlugin(IAgent agent, IPolicyManagement policyManagement)
        {
            // This must come first because the logger name below is taken from the plugin
            // attribute. The field is still null at this point, so the attributes are read.
            _agentPluginInfo = GetAgentPluginInfo();

            _Log = agent.CreateLogger(_agentPluginInfo.PluginName, GetType());
            _Agent = agent;
            _AdapterDiscoveryBuilder = new AdapterDiscoveryBuilder(_Agent);
            _TimedReaderWriteLockBuilder = new TimedReaderWriteLockBuilder(_Log);
            _policyManagement = policyManagement;
        }

        #region Methods

        /// <summary>
        /// GetAgentPluginInfo returns this plugin information. Currently used for plugin loading purpose only.
        /// </summary>
        /// <returns>AgentPluginInfo object that describes this plugin.</returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            if (_agentPluginInfo is null)
            {
                _agentPluginInfo = new AgentPluginInfo();
                // Without the attribute the info object keeps its default values, and _Log's name
                // comes from an unset PluginName.
                if (Attribute.GetCustomAttribute(GetType(), typeof(PluginAttribute), true) is PluginAttribute pluginInfo)
                {
                    _agentPluginInfo.PluginName = pluginInfo.Name;
                    _agentPluginInfo.PluginGuid = new Guid(pluginInfo.Id);
                    _agentPluginInfo.PluginApiVersion = pluginInfo.Version;
                    // PluginVersion is the assembly version, while PluginApiVersion comes from the
                    // attribute's Version.
                    _agentPluginInfo.PluginVersion = Assembly.GetExecutingAssembly().GetName()
                        .Version.ToString();
                    _agentPluginInfo.PluginDescription = pluginInfo.Description;
                }

                if (Attribute.GetCustomAttribute(GetType(), typeof(DescriptorAttribute), true) is DescriptorAttribute
                        descriptorInfo)
                {
                    // The descriptor attribute's description, when present, replaces the one taken
                    // from the plugin attribute.
                    _agentPluginInfo.PluginDescription = descriptorInfo.Description;
                }
            }

            return _agentPluginInfo;
        }

        /// <summary>
        ///     OnStartPlugin is called by the plugin loader when our plugin is expected to start.
        /// </summary>
        public void OnStartPlugin()
        {
            // Once disposed the plugin cannot be started again, because Dispose sets IsDisposed
            // and nothing clears it.
            if (IsDisposed)
                return;

            PluginCondition = new PluginInitializingCondition();

            _Log?.Info("OnStartPlugin - Plugin PolicyManagementClientPlugin is starting.");

            // If the agent has already started, the AgentStarted notification will not come again,
            // so initialization runs right away. Otherwise it waits for that notification through
            // the handler subscribed below.
            if (this._Agent.IsStarted)
            {
                this.InitializePolicyManagement();
            }
            else
            {
                // The handler is not unsubscribed here, in the switch below or in Dispose, so the
                // agent keeps a reference to this plugin after it stops.
                this._Agent.AgentNotificationsEventHandler += this.Agent_AgentNotificationsEventHandler;
            }
        }


        /// <summary>
        ///     OnStopPlugin is called by the plugin loader when our plugin is expected to stop.
        /// </summary>
        public void OnStopPlugin()
        {
            if (IsDisposed)
                return;

            // The stopped condition is set before Dispose, so adapter calls that arrive afterwards
            // fail in ThrowIfPolicyManagementNotReady rather than hitting the released
            // _policyManagement.
            PluginCondition = new PluginStoppedCondition();

            _Log?.Info("OnStopPlugin - Plugin PolicyManagementClientPlugin is stopping.");
            
            Dispose();
        }
        #endregion

        #region Events

        /// <summary>
        ///     Handles all known agent service notifications.
        /// </summary>
        private void Agent_AgentNotificationsEventHandler(object sender, AgentNotification e)
        {
            switch (e)
            {
                case AgentNotification.AgentLoaded:
                    break;
                case AgentNotification.PluginsLoaded:
                    break;
                case AgentNotification.AgentStarted:
                    _Log?.Debug("Agent_AgentNotificationsEventHandler - Client agent's started called.");
                    InitializePolicyManagement();
                    break;
                case AgentNotification.AgentStopped:
                    break;
            }
        }
        #endregion

        /// <summary>
        ///     Initializes config PolicyManagement instance with default settings
        /// </summary>
        private void InitializePolicyManagement()
        {
            // The lock stops a concurrent AgentStarted notification and OnStartPlugin from
            // initializing at the same time.
            lock (_SyncObject)
            {
                if (IsDisposed)
                    return;

                try
                {
                    var adapterDiscoveryService = _AdapterDiscoveryBuilder.Create();
                    var timedReaderWriterLockService = _TimedReaderWriteLockBuilder.Create();

                    // A policyManagement passed into the constructor is kept as is, and a default
                    // instance is built only when none was given. The two services above are still
                    // created on every call, even when they go unused.
                    _policyManagement = _policyManagement ?? new PolicyManagement(
                                            adapterDiscoveryService, timedReaderWriterLockService, _Log);

                    // Any exception from Initialize, or from building the services, is caught
                    // below and reported as an error condition instead of escaping to the agent's
                    // notification thread or the plugin loader.
                    _policyManagement.Initialize();
                    PluginCondition = new PluginRunningCondition();
                }
                catch (Exception e)
                {
                    _Log?.Fatal(e,
                        "InitializePolicyManagement - Fatal exception occured during Policy Management initilization! Policy Management system is UNAVAILABLE!");

                    PluginCondition = new PluginErrorCondition("Fatal exception occured during Policy Management initilization!");
                }
            }
        }

        /// <summary>
        /// Returns last reported <see cref="PluginCondition"/>.
        /// </summary>
        private PluginCondition PluginCondition 
        {
            get
            {
                lock (_SyncObject)
                {
                    return _pluginCondition ;
                }
            }
            set
            {
                lock (_SyncObject)
                {
                    _pluginCondition = value;
                    // The event is raised inside the lock but fired and forgotten, so subscribers
                    // run later and may read a newer condition than the one that triggered them.
                    PluginConditionChangeHandler?.AsyncFireAndForget(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///  Called when a Plugin's condition changes.
        /// </summary>
        public event EventHandler PluginConditionChangeHandler;

        /// <summary>
        ///  Called to request a Plugin's condition.
        /// </summary>
        /// <returns>A PluginCondition object</returns>
        public async Task<PluginCondition> CurrentConditionAsync()
        {
            // This wraps a synchronous read, so the returned task is always already complete.
            return await Task.FromResult(PluginCondition);
        }

        #region Policy Management API

        /// <inheritdoc/>
        public bool CanControlConfiguration(Guid adapterId)
        {
            // Every adapter call requires the running condition. Before start, after a failed
            // initialization or after a stop, it throws InvalidOperationException.
            ThrowIfPolicyManagementNotReady();
            return _policyManagement.CanControlConfiguration(adapterId);
        }

        /// <inheritdoc/>
        public async Task<bool> TryGetWriteLockAsync(Guid adapterId, CancellationToken cancellationToken)
        {
            ThrowIfPolicyManagementNotReady();
            return await _policyManagement.TryGetWriteLockAsync(adapterId, cancellationToken);
        }

        /// <inheritdoc/>
        public void ReleaseWriteLock(Guid adapterId)
        {
            ThrowIfPolicyManagementNotReady();
            _policyManagement.ReleaseWriteLock(adapterId);
        }

        /// <inheritdoc/>
        public IConfiguration Configuration 
        {
            get
            {
                ThrowIfPolicyManagementNotReady();
                // This is null if the policy management instance does not implement
                // IConfiguration. Callers get null, not an exception.
                return _policyManagement as IConfiguration;
            }
        }
        #endregion

        /// <summary>
        /// We provide dispose pattern to allow future for unmanaged resources to be allocated.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so OnStopPlugin followed by an outside Dispose is
            // harmless.
            if (IsDisposed) return;

            if (disposing)
            {
                // An injected policyManagement is disposed here too, so this plugin owns it once
                // it has been passed in.
                _policyManagement?.Dispose();
                _policyManagement = null;
            }

            IsDisposed = true;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void ThrowIfPolicyManagementNotReady()
        {
            lock (_SyncObject)
            {
                // The check and the message build both run under _SyncObject, and the getter takes
                // the same lock again, which works because Monitor locks are reentrant on one
                // thread.
                if (!(PluginCondition is PluginRunningCondition))
                {
                    throw new InvalidOperationException($"Policy Management client plugin is not ready. Current state is: " +
                        $"{(PluginCondition is not null ? nameof(PluginCondition) : "null")}" +
                        $" | \"{PluginCondition?.Message}\"");
                }
            }
        }
    }
}
