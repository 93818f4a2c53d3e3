using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common.PluginRegistrations;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// Publishes the agent's own plugins that its config lists in PluginsToPublish, through the plugin
    /// management, as the agent starts them.
    /// </summary>
    public class PluginPublisher<T> : IDisposable where T : class
    {
        private readonly AgentDeets _agentDeets;
        private readonly IUnifiedAgentConfig _config;
        private readonly IPluginManager _pluginManager;
        private readonly IPluginManagement _pluginManagement;
        private readonly ILog _log;

        public PluginPublisher(AgentDeets agentDeets, IUnifiedAgentConfig config, IPluginManager pluginManager, IPluginManagement pluginManagement,
            IApplicationSettings applicationSettings, IRPMRegistrations registrations, bool elevated, ILog logger)
        {
            _agentDeets = agentDeets;
            _config = config;
            _pluginManager = pluginManager;
            _pluginManagement = pluginManagement;
            _log = logger;
            _pluginManager.PluginsStarted += OnPluginsStarted;
        }

        private void OnPluginsStarted(object sender, PluginsStartedEventArgs e)
        {
            var toPublish = _config.PluginsToPublish ?? new List<Guid>();
            foreach (var plugin in e.ChangedPlugins?.OfType<T>() ?? Enumerable.Empty<T>())
            {
                var attribute = plugin.GetType().GetCustomAttributes(typeof(PluginAttribute), false).OfType<PluginAttribute>().FirstOrDefault();
                if (attribute == null || !Guid.TryParse(attribute.Id, out var id) || !toPublish.Contains(id))
                {
                    continue;
                }

                _ = PublishAsync(new PublishedPluginInfo { PluginId = id, PluginName = attribute.Name, PluginVersion = attribute.Version }, plugin);
            }
        }

        private async Task PublishAsync(PublishedPluginInfo info, T plugin)
        {
            try
            {
                await _pluginManagement.PublishPluginAsync(info, plugin).ConfigureAwait(false);
                _log?.Info($"{_agentDeets?.Name} published plugin {info.PluginName} {info.PluginId:B}");
            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"Publishing plugin {info.PluginName} {info.PluginId:B} failed");
            }
        }

        public void Dispose()
        {
            _pluginManager.PluginsStarted -= OnPluginsStarted;
            GC.SuppressFinalize(this);
        }
    }
}
