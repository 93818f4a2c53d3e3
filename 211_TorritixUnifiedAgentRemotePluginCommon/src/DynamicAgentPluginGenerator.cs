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

        public async Task<object> ResolvePluginAsync(Guid pluginId, Type interfaceType)
        {
            try
            {
                var info = await _pluginManagement.GetPluginInfoAsync(pluginId).ConfigureAwait(false);
                return await _pluginManagement.GetInterfaceAsync(interfaceType, info).ConfigureAwait(false);
            }
            catch (PluginGuidNotFoundException)
            {
                _log?.Trace($"No published plugin {pluginId:B} to resolve");
                return null;
            }
        }
    }
}
