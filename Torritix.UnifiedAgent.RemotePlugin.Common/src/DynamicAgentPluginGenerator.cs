using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// Resolves for the agent's plugin manager a plugin that no local assembly holds: the interface of the
    /// plugin of that id that an agent of the ecosystem has published.
    /// </summary>
    public class DynamicAgentPluginGenerator : IDynamicPluginResolver
    {
        private readonly IPluginManagement _pluginManagement;
        private readonly ILog _log;

        public DynamicAgentPluginGenerator(IAgent agent, IPluginManagement pluginManagement, AgentDeets myOwnPeerDeets, ILog logger, string extractionBasePath)
        {
            _pluginManagement = pluginManagement ?? throw new ArgumentNullException(nameof(pluginManagement));
            _log = logger;
        }

        /// <summary>
        /// A dynamic agent plugin that implements the interface by calling the published plugin: the one of
        /// that id, or the first that exposes the interface where the id is empty; null where none is
        /// published, it does not expose the interface or its agent is not connected.
        /// </summary>
        public async Task<object> ResolvePluginAsync(Guid pluginId, Type interfaceType)
        {
            try
            {
                var info = pluginId == Guid.Empty
                    ? (await _pluginManagement.GetPluginInfoAsync(interfaceType).ConfigureAwait(false)).First()
                    : await _pluginManagement.GetPluginInfoAsync(pluginId).ConfigureAwait(false);
                var plugin = await _pluginManagement.GetInterfaceAsync(interfaceType, info).ConfigureAwait(false);
                return plugin as IFrameworkPlugin ?? DynamicAgentPlugin.Create(interfaceType, plugin, info);
            }
            catch (Exception e) when (e is PluginGuidNotFoundException or PluginTypeNotFoundException or DynamicInterfaceProxyException or PeerNotConnectedException)
            {
                _log?.Trace($"No published plugin {pluginId:B} of {interfaceType.Name} to resolve: {e.Message}");
                return null;
            }
        }
    }
}
