using Torritix.Client.Framework.Common;

namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// The config of a unified agent: its GUIDs, names, log settings and which plugins it loads.
    /// </summary>
    public class UnifiedAgentConfig : IUnifiedAgentConfig
    {
        public UnifiedAgentConfig(Guid agentUniqueGuid, Guid userProcessMutexGuid)
        {
            AgentUniqueGuid = agentUniqueGuid;
            UserProcessMutexGuid = userProcessMutexGuid;
        }

        public Guid AgentUniqueGuid { get; }

        public Guid UserProcessMutexGuid { get; set; }

        public string CompanyName { get; set; }

        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string ServiceName { get; set; }

        public string LogPrefixName { get; set; }

        public string LogDirectory { get; set; }

        public string LogRootFolder { get; set; }

        public string AgentDataDirectory { get; set; }

        public LogFile.RolloverScheme LogFileScheme { get; set; }

        public IEnumerable<string> PluginWildcards { get; set; }

        public bool AutoLoadPlugins { get; set; }

        public IList<Guid> PluginsToPublish { get; set; }

        public bool AllowUnelevatedExecution { get; set; }

        public bool MultiSessionAgent { get; set; }

        public PluginValidationSchema PluginValidationSchema { get; set; }

        public IEnumerable<string> CertificateStores { get; set; }

        public IEnumerable<byte[]> ValidCertificateHashes { get; set; }

        public Type ExternalAgentPluginType { get; set; }

        public virtual bool IgnorePluginOrder => false;

        public TimeSpan ConnectionTimeout { get; set; } = TimeSpan.FromSeconds(30);
    }
}
