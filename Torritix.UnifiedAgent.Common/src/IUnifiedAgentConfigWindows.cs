using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common.UaPipe.Messages;

namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// The config of a unified agent that runs as a Windows service.
    /// </summary>
    public interface IUnifiedAgentConfigWindows : IAgentConfig
    {
        UnifiedAgentPluginLoadBehavior PluginLoadBehavior { get; }

        bool StopAgentOnShutdown { get; }

        FailureAction FailureRecoveryAction { get; }

        OOBEAction OobeAction { get; }

        QuietPeriodAction QuietPeriodAction { get; }
    }
}
