using System.Reflection;
using System.Runtime.ExceptionServices;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    /// <summary>
    /// An agent plugin made at run time for a plugin that another agent published: it implements the
    /// published interface by handing each call to the interface that the plugin management retrieved.
    /// </summary>
    public class DynamicAgentPlugin : DispatchProxy, IFrameworkPlugin
    {
        private object _remote;
        private PublishedPluginInfo _info;

        public static object Create(Type interfaceType, object remote, PublishedPluginInfo info)
        {
            var plugin = (DynamicAgentPlugin)Create(interfaceType, typeof(DynamicAgentPlugin));
            plugin._remote = remote;
            plugin._info = info;
            return plugin;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            try
            {
                return targetMethod.Invoke(_remote, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        public AgentPluginInfo GetAgentPluginInfo() => new AgentPluginInfo
        {
            PluginName = _info.PluginName,
            PluginGuid = _info.PluginId,
            PluginVersion = _info.PluginVersion,
        };

        public void OnStartPlugin()
        {
        }

        public void OnStopPlugin()
        {
        }
    }
}
