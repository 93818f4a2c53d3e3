using Torritix.Client.Framework.Common.Plugins;
using Torritix.Client.Framework.Interfaces;
using NGA.Manager.Interfaces;

namespace NGA.InitializePreferencePlugin
{
    internal partial class InitializePreferencePluginParameters
    {
        /// <summary>
        /// The log and the look-ups from the agent; each plugin is looked up at each call, so one that starts
        /// later is still found.
        /// </summary>
        public InitializePreferencePluginParameters(IAgent agent, string logId)
        {
            Log = agent.CreateLogger(logId, typeof(InitializePreferencePlugin));
            GetSidForSessionIdFunc = SessionUserHelper.GetSidForSessionId;
            GetPreferencePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(IPreference)) as IPreference;
            GetNotificationPreferencePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(INotificationPreference)) as INotificationPreference;
            GetNotificationProtocolPluginFunc = () => agent.PluginManager.FindPluginByType(typeof(INotificationProtocolURI)) as INotificationProtocolURI;
        }
    }
}
