using System.ServiceProcess;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces.AgentEvents;

namespace Torritix.Client.Framework.Agent
{
    /// <summary>
    /// A Windows service that runs an agent: the agent starts on its own thread when the service starts
    /// and stops with it.
    /// </summary>
    public class AgentService : ServiceBase
    {
        private readonly IAgentConfig _config;
        private Agent _agent;

        public AgentService(IAgentConfig config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            ServiceName = config.ServiceName;
            CanHandleSessionChangeEvent = true;
        }

        protected override void OnStart(string[] args)
        {
            _agent = new Agent(_config);
            _agent.Stopped += (s, e) => Stop();
            AgentInstance.Current = _agent;
            _agent.StartThread();
        }

        protected override void OnStop()
        {
            _agent?.StopThread();
            _agent?.Dispose();
            _agent = null;
        }

        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            _agent?.RaiseEvent(new SessionChangeEventArgs(changeDescription));
        }
    }
}
