/*
 * Hosts a Windows-only agent plugin that also acts as a policy adapter, giving the agent a remote
 * configuration provider. The constructor reads the class's plugin attributes into cached metadata
 * and creates a logger and cache helper. OnStartPlugin builds a JSON file cache in the agent's
 * cache folder, wraps it in cache persistence and a configuration cache, and passes these to the
 * remote configuration provider. Condition changes are stored under a lock and announced through
 * an event. Stopping sets the condition to stopped and disposes the plugin, after which start and
 * stop return without acting.
 */
using System;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Microsoft;
using Microsoft.Extensions.Configuration;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Policy.Manager.Interfaces;
using Torritix.Policy.Persistence.File;

namespace Torritix.Policy.Adapter.RemotePolicy
{
    /// <summary>
    /// GetAgentPluginInfo reads the Plugin and Descriptor attributes by reflection, so editing
    /// their name, id, version or description changes the metadata reported to the agent.
    /// </summary>
    [SupportedOSPlatform("windows")]
    [Plugin("{B4005DD9-5404-4E31-A1AA-109B7EA3AB6B}", "RemotePolicyAdapterPlugin", PluginOrderGroupType.MidLow, Version = "1.0.0")]
    [Descriptor(Description = "This plugin implements RemotePolicyAdapter Plugin.")]
    [Publisher(Name = "Contoso Ltd.", Website = "https://www.contoso.example", Support = "https://www.contoso.example/support/")]
    [PluginRequires(Id = "{18E39A44-DD4D-4ED1-8264-383EDAE6FAF8}", AllowDynamicResolving = false)]

    public class RemotePolicyAdapterPlugin : IAgentPlugin, IPolicyAdapter
    {
        private readonly ILog _Log;
        private ICachePersistence _cachePersistence;
        private IConfigurationProvider _configurationProvider;
        /// <summary>
        /// This fixed id is both exposed as AdapterId and passed to the remote configuration
        /// provider.
        /// </summary>
        private readonly Guid _AdapterId = new Guid("{BDAC110A-82C7-4C0C-B2BD-5FA53C7EB86C}");
        private readonly object _SyncObject = new object();

        private AgentPluginInfo _agentPluginInfo;
        private readonly IAgent _Agent;
        private readonly ICacheHelper _CacheHelper;
        /// <summary>
        /// Stays null until OnStartPlugin runs, so CurrentConditionAsync returns null before start.
        /// </summary>
        private PluginCondition _PluginCondition;

        public RemotePolicyAdapterPlugin(IAgent agent)
        {
            // Must run before the logger is created, because the logger is named from PluginName;
            // the field is still null here, so the metadata is built now.
            _agentPluginInfo = GetAgentPluginInfo();
            _Log = agent.CreateLogger(_agentPluginInfo.PluginName, GetType());
            _Agent = agent;
            _CacheHelper = new CacheHelper(_Log);
        }

        public AgentPluginInfo GetAgentPluginInfo()
        {
            // The metadata is built only on the first call, and later calls return that same
            // instance.
            if (_agentPluginInfo == null)
            {
                _agentPluginInfo = new AgentPluginInfo();
                if (GetType().GetCustomAttribute(typeof(PluginAttribute), true) is PluginAttribute info)
                {
                    _agentPluginInfo.PluginName = info.Name;
                    // The Id string must be a valid GUID, otherwise this constructor throws.
                    _agentPluginInfo.PluginGuid = new Guid(info.Id);
                    _agentPluginInfo.PluginApiVersion = info.Version;
                    _agentPluginInfo.PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    _agentPluginInfo.PluginDescription = info.Description;
                }

                // When both attributes are present, the Descriptor description replaces the one
                // taken from the Plugin attribute.
                if (GetType().GetCustomAttribute(typeof(DescriptorAttribute), true) is DescriptorAttribute descriptor)
                {
                    _agentPluginInfo.PluginDescription = descriptor.Description;
                }
            }

            return _agentPluginInfo;
        }

        public void OnStartPlugin()
        {
            // Once disposed, this instance cannot be started again.
            if (IsDisposed) return;
            _Log?.Info("OnStartPlugin - Plugin RemotePolicyAdapterPlugin is starting.");

            var cacheFolder = _CacheHelper.GetCacheFolder(_Agent.AgentConfig);
            _Log?.Info($"OnStartPlugin - Using the following folder for cache: {cacheFolder}.");

            // Set up Cache Persistence
            _cachePersistence = new CachePersistence(new JsonCache(cacheFolder, _Log), _Log);

            // Set up configuration provider
            _configurationProvider = new RemoteConfigurationProvider(
                _Agent.PluginManager,
                new ConfigurationCache(_cachePersistence, _Log),
                _AdapterId,
                _Log);

            // The condition is set last, so listeners told the plugin is running already find the
            // configuration provider in place.
            PluginCondition = new PluginRunningCondition();
        }

        public void OnStopPlugin()
        {
            if (IsDisposed) return;
            _Log?.Info("OnStopPlugin - Plugin RemotePolicyAdapterPlugin is stopping.");
            PluginCondition = new PluginStoppedCondition();
            // The stopped condition is published before Dispose releases the configuration
            // provider.
            Dispose();
        }

        public Guid AdapterId => _AdapterId;
        public AdapterCategory Category => AdapterCategory.PolicyAdapter;
        public IConfigurationProvider ConfigurationProvider => _configurationProvider;

        private PluginCondition PluginCondition
        {
            get
            {
                lock (_SyncObject)
                {
                    return _PluginCondition;
                }
            }

            set
            {
                lock (_SyncObject)
                {
                    _PluginCondition = value;
                    // The event is raised on every assignment, even if the value does not change,
                    // and the call is made while the lock is held.
                    PluginConditionChangeHandler?.AsyncFireAndForget(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler PluginConditionChangeHandler;
        /// <summary>
        /// Wraps the locked read in a completed task.
        /// </summary>
        public async Task<PluginCondition> CurrentConditionAsync() => await Task.FromResult(PluginCondition);

        #region IDisposable Members

        public bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (IsDisposed) return;

            if (disposing)
            {
                (_configurationProvider as IDisposableObservable)?.Dispose();
                // After disposal, ConfigurationProvider returns null.
                _configurationProvider = null;
            }

            IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
