using System.ServiceProcess;
using Torritix.Client.Framework;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.Common.UaPipe.Messages;

namespace Torritix.TechHub
{
    /// <summary>
    /// The Windows service that hosts the agent.
    /// </summary>
    internal sealed class DTHService : AgentService
    {
        /// <summary>
        /// The cast to IAgentConfig is safe because the parameter type already requires
        /// IUnifiedAgentConfigWindows, which is passed on unchanged.
        /// </summary>
        public DTHService(IUnifiedAgentConfigWindows config) : base(config)
        {
            // Does nothing.  Converstion is safe since config will always be of type IUnifiedAgentConfigWindows
        }

        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            // The helper sees the change before the base service handles it, so session state is
            // already current during base processing.
            SessionInfoHelper.Instance.OnSessionChange(changeDescription);
            base.OnSessionChange(changeDescription);
        }
        }
}
