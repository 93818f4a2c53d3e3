using System;
using System.Linq;
using System.Reflection;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Uris;
using Torritix.UnifiedAgent.Common;

namespace Torritix.UnifiedAgent.TorritixTechHubSettings
{
    /// <summary>
    /// Settings plugin that supplies the agent's pipe names, certificate store and product names.
    /// </summary>
    [Plugin(pluginId, pluginName, PluginOrderGroupType.Any, Version = pluginVersion)]
    [Descriptor(Description = pluginDescription)]
    [Publisher(Name = publisherCompany, Website = publisherWebsite, Support = publisherSupport)]
    public class SettingsPlugin : IUnifiedAgentSettings
    {
        #region Plugin Settings
        /// <summary>
        /// The agent plugin info defines the properties of this plugin. The name, version, etc are used
        /// when the plugin describes itself and during diagnostics. The "PluginEnabled" property determines
        /// that the plugin is active or idle. Idle plugins are loaded but not executed  until a subsequent setting
        /// is read that sets the plugin to active. The value must be set prior
        /// to publishing this property through the <see cref="OnStartPlugin"/> event.
        /// </summary>
        private const string pluginName = "Unified Agent Torritix TechHub Settings";
        /// <summary>
        /// Attribute Version uses this literal, while GetAgentPluginInfo reports it as
        /// PluginApiVersion and takes PluginVersion from the assembly, so the two versions can
        /// differ.
        /// </summary>
        private const string pluginVersion = "1.0.0";
        /// <summary>
        /// Parsed with new Guid in GetAgentPluginInfo on every call, so it must remain a valid GUID
        /// string or that method throws FormatException.
        /// </summary>
        private const string pluginId = "{E0BA3E98-2BA2-4F2C-959C-05DC8388683A}";
        private const string pluginDescription = "Unified Agent Torritix TechHub Settings";
        private const string publisherCompany = "Torritix Inc";
        private const string publisherWebsite = "https://www.publisher.example";
        private const string publisherSupport = "https://www.publisher.example";
        #endregion

        /// <summary>
        /// Name of the logger created from the agent in the constructor; log lines from this plugin
        /// appear under it.
        /// </summary>
        private const string LogId = "Settings";

        /// <summary>
        /// The constructor is called when the plugin is being loaded. If you have dependencies that
        /// need to be created prior to the execution of your plugin, this is where they can be
        /// instantiated.
        /// </summary>
        /// <param name="agent"></param>
        public SettingsPlugin(IAgent agent)
        {
            // Checked before any use because the constructor calls agent.CreateLogger straight
            // away.
            if (agent == null)
            {
                throw new ArgumentNullException("agent");
            }

            // The log is defined to extend from an existing and properly configured logger (using the LogId).
            ILog log = agent.CreateLogger(LogId, typeof(SettingsPlugin));

            log.Info("SettingsPlugin - Constructed in Release Mode");
            // These Debug lines read the settings properties, so the static GUID fields must
            // already be set; static initialisers run before any instance constructor, which makes
            // this hold.
            log.Debug($"{nameof(SettingsPlugin)} - {nameof(ElevatedPipeName)} {ElevatedPipeName}");
            log.Debug($"{nameof(SettingsPlugin)} - {nameof(UnelevatedPipeName)} {UnelevatedPipeName}");
            log.Debug($"{nameof(SettingsPlugin)} - {nameof(CertificateStoreName)} {CertificateStoreName}");
        }

        /// <summary>
        /// This method must be defined by all plugins and will return the information related to the
        /// requested plugin to be inspected.
        /// </summary>
        /// <returns></returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            // PluginEnabled is fixed to true here, so this plugin is never reported as idle.
            var agentPluginInfo = new AgentPluginInfo()
            {
                PluginName = pluginName,
                PluginGuid = new Guid(pluginId),
                PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                PluginApiVersion = pluginVersion,
                PluginDescription = pluginDescription,
                PluginEnabled = true,
                PoliciesEnforced = true,
            };

            return agentPluginInfo;
        }

        /// <summary>
        /// The Start should be used to start any operations that are independent of any other events such as internal thread services.
        /// </summary>
        public void OnStartPlugin()
        {
        }

        /// <summary>
        /// The Stop event is called when the agent is stopping. Typically this occurs when the client
        /// machine is shutting down, or the agent service is been stopped. Any plugins that cannot properly
        /// terminate within a reasonable amount of time will be terminated.
        ///
        /// Plugins that have a main execution entry point, or have started non-short-duration processes
        /// should implement and execute that logic here. Failure to do so will result in an incomplete process
        /// which may impact the overall performance of the client machine.
        /// </summary>
        public void OnStopPlugin()
        {
        }

        #region IUnifiedAgentSettings

        /// <summary>
        /// Both pipe identifiers are static and read-only, so every instance and every read returns
        /// the same GUID for the life of the process.
        /// </summary>
        private static readonly Guid _ElevatedPipeName = Guid.Parse("{23771888-7C70-436C-A9DB-A78DAA1F914A}");
        public Guid ElevatedPipeName => _ElevatedPipeName;
        
        private static readonly Guid _UnelevatedPipeName = Guid.Parse("{2921B83A-2161-43F1-8FB1-3AF405FFA5DE}");
        public Guid UnelevatedPipeName => _UnelevatedPipeName;
        
        /// <summary>
        /// Store name for trusted certificates; it is a fixed literal, not taken from KnownPaths or
        /// UaKnownPaths like the values below.
        /// </summary>
        public string CertificateStoreName => "Torritix Trust";
        
        /// <summary>
        /// These pass through shared constants rather than reading the config built in Program, so
        /// a change to the names there does not reach these properties.
        /// </summary>
        public string DTHRegistryPath => KnownPaths.DTHRegistryPath;
        public string CompanyName => UaKnownPaths.CompanyName;
        public string ProductName => UaKnownPaths.ProductName;
        public string ServiceName => UaKnownPaths.ServiceName;

        #endregion
    }
}
