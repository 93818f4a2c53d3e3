using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

using System;
using System.Linq;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    /// <summary>
    /// SystemNotificationSupportPlugin
    /// </summary>
    [Torritix.TechHub.Common.Attributes.DtpPlugin("{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", "Event Notification Service Plugin",
        "Provide framework for enabling the providers and consumers of various event notifications")]
    public class SystemNotificationSupportPlugin : ISystemNotificationSupport, IFrameworkPlugin
    {
        #region Public fields

        /// <summary>
        /// Guid of the plugin
        /// </summary>
        public const string PluginGuid = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}";
        #endregion Public fields

        #region private fields

        internal static string LogId = "ENS";
        private const string Name = "Event Notification Service Plugin";
        private const string Description = "Provide framework for enabling the providers and consumers of various event notifications";

        private static readonly AgentPluginInfo AgentPluginInfo = new AgentPluginInfo()
        {
            PluginName = Name,
            PluginGuid = new Guid(PluginGuid),
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
        };



        /// <summary>
        /// The core is built on first use, so OnStopPlugin before any listener creates a core only
        /// to close it down.
        /// </summary>
        private SystemNotificationCore _core => _lazyCore.Value;

        private readonly Lazy<SystemNotificationCore> _lazyCore = new Lazy<SystemNotificationCore>(() => { return new SystemNotificationCore(); });
        #endregion private fields

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="agent">reference to the framework's agent class</param>
        public SystemNotificationSupportPlugin(IAgent agent)
        {
            IDtpLog log = DtpLog.Create(LogId);

            // The switchable logger is opt-in through a "UseSwitchLogger" entry in the agent's
            // "args" value.
            if (agent.DynamicValueGet("args") is string[] args && args.Contains("UseSwitchLogger"))
            {
                log = new Torritix.TechHub.Common.Utilities.Logging.SwitchableLog(log,
                    new Torritix.TechHub.Common.Utilities.Logging.PrivilegedLog(log),
                    () => Torritix.TechHub.Common.Utilities.Logging.SwitchableLog.SwitchWhenNotSystemContext());

                log.Debug("SwitchableLog is used for " + Name);
            }
            // Published statically so that internal classes without a reference to the plugin can
            // log.
            Shared.Log = log;

            Shared.Agent = agent;
        }

        /// <summary>
        /// Gets the plugin information
        /// Mandatory function
        /// This function will be called by framework during plugin registration
        /// </summary>
        /// <returns>the plugin info</returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return AgentPluginInfo;
        }

        /// <summary>
        /// This function will be called from the framework if it gets a request start the plugin.
        /// it is prefferable to do all the initialization tasks in the constructor itself.
        /// also, only need to respond to the allowed call types.
        /// </summary>
        public void OnStartPlugin()
        {
        }

        /// <summary>
        /// This function will be called from the framework if it gets a request to end the plugin.
        /// Mandatory function.
        /// If the instance has any threads running, need to ensure cleanly stopping all the threads.
        /// </summary>
        public void OnStopPlugin()
        {
            // Shuts down the core's listeners and providers when the framework stops the plugin.
            _core.CloseDown();
        }

        #region register for event notification

        /// <summary>
        /// Known as the event listener interface :), this function create an instance of IEventListener.
        /// The request for listening some type of event notification will be passed to the instance, and then
        /// forwarded to a plugin capable of providing the requested notifications. Whenver such notifications are generated, the callback defined by the
        /// listener will be called back. The same callback yet with specified arguments can be registered by multiple users, thereby
        /// resulted in as many listeners.
        /// </summary>
        /// <typeparam name="TEvent"> The event to be listened, i.e. derived from complete type of <see cref="BaseEvent"/> </typeparam>
        /// <param name="userCallback">user's callback for the TEvent event. They should follow signature of "void CallBack(in NAME_OF_DERIVED_EVENT)"</param>
        /// <param name="args">Up to four arguments to be provided to the underlying event provider for fulfillment of event notification task</param>
        /// <returns>The instance of listener interface </returns>
        public IEventListener GetEventListener<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> userCallback, params object[] args) where TEvent : BaseEvent
        {
            // Each call creates a separate listener with its own queue; the same callback
            // registered twice yields two listeners.
            return _core.GetEventListener(userCallback, args);
        }

        /// <summary>
        /// register a callback function for the given event type
        /// </summary>
        /// <typeparam name="TEvent"> The event to be listened, derived from <see cref="BaseEvent"/> </typeparam>
        /// <param name="userCallback">user's callback for the TEvent event</param>
        /// <param name="args">extra arguments for the event provider to specify the event desired</param>
        public void RegisterEvent<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> userCallback, params object[] args) where TEvent : BaseEvent
        {
            _core.RegisterEvent(userCallback, args);
        }

        /// <summary>
        /// deregister a callback function for the given event type
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="userCallback"></param>
        public void DeregisterEvent<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> userCallback) where TEvent : BaseEvent
        {
            _core.DeregisterEvent(userCallback);
        }

        #endregion register for event notification
    }
}
