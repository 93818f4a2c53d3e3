using Torritix.UnifiedAgent.Common.UaPipe.Messages;

namespace Torritix.UnifiedAgent.Common
{
    public class UnifiedAgentConfigWindows : UnifiedAgentConfig, IUnifiedAgentConfigWindows
    {
        public UnifiedAgentConfigWindows(Guid agentUniqueGuid, Guid userProcessMutexGuid)
            : this(agentUniqueGuid, userProcessMutexGuid, UnifiedAgentPluginLoadBehavior.Ordered)
        {
        }

        public UnifiedAgentConfigWindows(Guid agentUniqueGuid, Guid userProcessMutexGuid, UnifiedAgentPluginLoadBehavior pluginLoadBehavior)
            : base(agentUniqueGuid, userProcessMutexGuid)
        {
            PluginLoadBehavior = pluginLoadBehavior;
        }

        public UnifiedAgentPluginLoadBehavior PluginLoadBehavior { get; }

        public override bool IgnorePluginOrder => PluginLoadBehavior == UnifiedAgentPluginLoadBehavior.AdhocLoadingIgnorePluginOrder;

        public bool StopAgentOnShutdown { get; set; }

        public FailureAction FailureRecoveryAction { get; set; }

        public OOBEAction OobeAction { get; set; }

        public QuietPeriodAction QuietPeriodAction { get; set; }
    }
}
