using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// The base of a plugin: it keeps the agent, a logger and the plugin's condition, describes the
    /// plugin from its [Plugin] attribute, and calls <see cref="OnPluginStarting"/> and
    /// <see cref="OnPluginStopping"/> when the agent starts and stops it.
    /// </summary>
    public abstract class BaseAgentPlugin : IAgentPlugin, IDisposable
    {
        protected BaseAgentPlugin(IAgent agent, string logId)
        {
            Agent = agent ?? throw new ArgumentNullException(nameof(agent));
            Log = (Log)agent.CreateLogger(logId, GetType());
        }

        protected IAgent Agent { get; }

        protected Log Log { get; }

        protected object SyncObject { get; } = new object();

        public PluginCondition PluginCondition { get; set; } = new CreatedPluginCondition();

        public virtual AgentPluginInfo GetAgentPluginInfo()
        {
            var attribute = GetType().GetCustomAttributes(false).OfType<PluginAttribute>().FirstOrDefault();
            return new AgentPluginInfo
            {
                PluginName = attribute?.Name ?? GetType().Name,
                PluginGuid = Guid.TryParse(attribute?.Id, out var id) ? id : Guid.Empty,
                PluginVersion = GetType().Assembly.GetName().Version?.ToString(),
                PluginApiVersion = attribute?.Version,
                PluginDescription = attribute?.Description,
                PluginState = PluginCondition?.Message,
                PluginEnabled = true,
            };
        }

        public void OnStartPlugin() => OnPluginStarting();

        public void OnStopPlugin() => OnPluginStopping();

        protected virtual void OnPluginStarting()
        {
            PluginCondition = new PluginStartedCondition();
        }

        protected virtual void OnPluginStopping()
        {
            PluginCondition = new PluginStoppedCondition();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
