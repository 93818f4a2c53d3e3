using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// The agent as its plugins see it: the logger factory, the config, the plugin manager, the
    /// agent's event bus and its stores of values.
    /// </summary>
    public interface IAgent : IPluginManagerExposer
    {
        IAgentConfig AgentConfig { get; }

        Guid AgentUniqueGuid => AgentConfig.AgentUniqueGuid;

        IApplicationSettings ApplicationSettings => new ApplicationSettings(AgentDataDirectory);

        string ProductName { get; }

        string ProductVersion => AgentConfig.ProductVersion;

        /// <summary>
        /// Where the agent and its plugins keep their data.
        /// </summary>
        string AgentDataDirectory { get; }

        /// <summary>
        /// The agent's parameters key under HKEY_LOCAL_MACHINE.
        /// </summary>
        string RegPathAgentParam { get; }

        /// <summary>
        /// The product's key under HKEY_LOCAL_MACHINE, created when missing.
        /// </summary>
        Microsoft.Win32.RegistryKey RegKeyAppProduct { get; }

        /// <summary>
        /// The product's key below HKLM, as <see cref="RegKeyAppProduct"/> opens it.
        /// </summary>
        string RegPathAppProduct { get; }

        /// <summary>
        /// The registry hive that holds the product's keys.
        /// </summary>
        IRegistryWrapper ApplicationRegistry { get; }

        ILog CreateLogger(string logId, Type type);

        /// <summary>
        /// A value that the program or a plugin set for the others, or null; with a type, null unless
        /// the value is of that type.
        /// </summary>
        object DynamicValueGet(string name, Type type = null);

        void DynamicValueSet(string name, object value);

        /// <summary>
        /// Keeps a value across runs, protected for this machine.
        /// </summary>
        void SecureDataSave(string value, string name);

        /// <summary>
        /// A value kept by <see cref="SecureDataSave"/>, as the type asked for, or null.
        /// </summary>
        object SecureDataLoad(Type type, string name);

        object FindPluginByType(Type type);

        T FindPluginByType<T>();

        System.Collections.IEnumerable FindPluginsByType(Type type);

        void RegisterForEvent(string eventId, EventHandler<EventManagerArgs> handler);

        void UnregisterForEvent(string eventId, EventHandler<EventManagerArgs> handler);

        /// <summary>
        /// True from the time the agent has started its plugins until it stops them.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Raised when the agent has started its plugins, and when it has stopped them.
        /// </summary>
        event EventHandler<AgentNotification> AgentNotificationsEventHandler;

        void RunAndBlock();

        void StopAgent();
    }
}
