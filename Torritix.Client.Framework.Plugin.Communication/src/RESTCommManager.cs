using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Versioning;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;

namespace Torritix.Client.Framework.Plugin.Communication
{
    #region REST Implementation

    /// <summary>
    /// Plugin to hold the Rest Comm Manager service
    /// </summary>
    [Plugin("9db53a24-0d97-4107-afdc-635f76fc1ca7", "Rest based communication manager", Category = Category.Communication)]
    [Publisher(Name = "Torritix", Support = "PluginSupport", Website = "http://www.publisher.example")]
    public class RESTCommManager : BaseAgentPlugin, ICommunicationManager
    {
        #region Private Members
        /// <summary>
        /// Set only by the start and stop callbacks; GetServiceProvider returns null whenever this
        /// is false, so registered types cannot be instantiated while stopped.
        /// </summary>
        private bool _PluginRunning;
        private readonly string _apiVersion = "1.0";
        /// <summary>
        /// Registration order is kept and duplicates are not rejected; lookup only checks
        /// membership, so a type added twice behaves the same as once.
        /// </summary>
        private readonly List<Type> _ProviderList = new List<Type>();
        #endregion

        #region Constructor
        /// <summary>
        /// This is the constructor for the Standard Communication Request Manager.
        /// </summary>
        public RESTCommManager(IAgent agent)
            : base(agent, "RESTComm")
        {
        }
        #endregion

        #region BasePlugin Functions
        /// <summary>
        /// get the plugin info object for this plugin object
        /// </summary>
        /// <returns></returns>
        public override AgentPluginInfo GetAgentPluginInfo()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Reads the class-level Plugin attribute so the reported name, id and description
            // always match the attribute rather than separate constants.
            var info = typeof(RESTCommManager).GetCustomAttribute(typeof(PluginAttribute), true) as PluginAttribute;
            


            return new AgentPluginInfo
            {
                PluginName = info?.Name,
                PluginGuid = new Guid(info?.Id),
                PluginVersion = info?.Version,
                PluginApiVersion = _apiVersion,
                PluginDescription = info?.Description,
                PluginEnabled = true,
                PluginState = _PluginRunning ? "Running" : "Stopped",
                PoliciesEnforced = false,
                ExtendedInfo = null
            };
        }

        /// <summary>
        /// This is called whenever the plugin is loaded or when it is requested to start
        /// </summary>
        protected override void OnPluginStarting()
        {
            _PluginRunning = true;
        }

        /// <summary>
        /// This is called whenever the plugin is being shutdown or unloaded
        /// </summary>
        protected override void OnPluginStopping()
        {
            _PluginRunning = false;
        }
        #endregion

        #region ICommunicationManager

        /// <summary>
        /// Return the communication protocol used by this communication manager
        /// </summary>
        [SupportedOSPlatform("windows")]
        public ServiceProtocol Protocol => ServiceProtocol.REST;

        /// <summary>
        /// Return the server info used by this communication manager
        /// </summary>
        public IServerInfo ServerInfo { get; set; }

        /// <summary>
        /// Add a new communication service provider type to this plugin.  This is used to register objects 
        /// derived from ICommunicationProvider types which are used to provide specialized communication objects
        /// implementing the interfaces required
        /// </summary>
        /// <param name="type">type of the object to add</param>
        /// <returns>true on successfully adding the service provider</returns>
        public bool AddServiceProvider(Type type)
        {
            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // The interface is matched by simple name only, so any interface named
            // ICommunicationProvider in any namespace qualifies; abstract classes also pass
            // IsClass.
            if (type.GetInterface("ICommunicationProvider") != null && type.IsClass)
            {
                // A provider must expose an (IAgent, ILog) or (IAgent, Log) constructor, because
                // GetServiceProvider always creates instances with exactly Agent and Log as
                // arguments.
                if (type.GetConstructor(new[] { typeof(IAgent), typeof(ILog) }) != null)
                {
                    _ProviderList.Add(type);
                    return true;
                }

                else if (type.GetConstructor(new[] { typeof(IAgent), typeof(Log) }) != null)
                {
                    _ProviderList.Add(type);
                    return true;
                }

                else
                {
                    Log?.Error($"Comm Manager failed to locate proper constructor for service provider type {type}");
                }
            }

            else
            {
                Log?.Error($"Comm Manager failed to add service provider type {type}");
            }

            return false;
        }

        /// <summary>
        /// Finds the specified communication service provider and returns a new instance when found or null.  
        /// The returned object may be checked for specific interface objects which provide operations for 
        /// the associated service
        /// </summary>
        /// <param name="type">type of provider to find</param>
        /// <returns>returns a new instance of the service provider object or null if not found</returns>
        public ICommunicationProvider GetServiceProvider(Type type)
        {
            // Returning null while stopped makes a stopped manager look as if it has no providers,
            // which also excludes it from FindRestCommManagerWithServiceProvider.
            if (!_PluginRunning)
            {
                return null;
            }

            if (_ProviderList != null)
            {
                // A null type simply fails this check and yields null rather than throwing.
                if (_ProviderList.Contains(type))
                {
                    // Every call builds a new provider instance; nothing is cached or shared
                    // between callers.
                    return (ICommunicationProvider)Activator.CreateInstance(type, new object[]{Agent, Log});
                }
            }

            return null;
        }
        #endregion

        #region static helpers
        /// <summary>
        /// Helper function to find a Comm Manager which can handle a specific type of service request by service type
        /// </summary>
        /// <param name="agent">Agent object to look for managers in</param>
        /// <param name="serviceType">type of service which we want to find a manager for</param>
        /// <returns>Comm Manager which supports the service type</returns>
        public static ICommunicationManager FindRestCommManagerWithServiceProvider(IAgent agent, Type serviceType)
        {
            ICommunicationManager cm = null;
            var list = agent?.FindPluginsByType(typeof(ICommunicationManager));
            if (list == null)
            {
                return null;
            }

            foreach (var p in list)
            {
                if (p is ICommunicationManager communicationManager)
                {
                    // Only REST managers are considered; managers for other protocols are skipped
                    // even if they hold the provider type.
                    if (communicationManager.Protocol == ServiceProtocol.REST)
                    {
                        // Probing creates and then discards a provider instance, so provider
                        // constructors run once per check.
                        if (communicationManager.GetServiceProvider(serviceType) is not null)
                        {
                            cm = communicationManager;
                            // The first matching manager in plugin enumeration order wins; later
                            // managers with the same provider are ignored.
                            break;
                        }
                    }
                }
            }

            return cm;
        }
        #endregion
    }
    #endregion
}
