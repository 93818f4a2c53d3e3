using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// The agent as its plugins see it: the logger factory, the config, the plugin manager and the
    /// agent's event bus.
    /// </summary>
    public interface IAgent : IPluginManagerExposer
    {
        IAgentConfig AgentConfig { get; }

        ILog CreateLogger(string logId, Type type);

        /// <summary>
        /// A value that the program or a plugin set for the others, or null; with a type, null unless
        /// the value is of that type.
        /// </summary>
        object DynamicValueGet(string name, Type type = null);

        void DynamicValueSet(string name, object value);

        void RegisterForEvent(string eventId, EventHandler<EventManagerArgs> handler);

        void RunAndBlock();

        void StopAgent();
    }
}
