namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What an agent is told at start: who it is, where it logs, which plugin assemblies it loads and
    /// how it checks them.
    /// </summary>
    public interface IAgentConfig
    {
        Guid AgentUniqueGuid { get; }

        Guid UserProcessMutexGuid { get; }

        string CompanyName { get; }

        string ProductName { get; }

        string ProductVersion { get; }

        string ServiceName { get; }

        string LogPrefixName { get; }

        string LogDirectory { get; }

        /// <summary>
        /// The folder under which the company's and product's folders are made when no log directory is set;
        /// null for the machine's common application data.
        /// </summary>
        string LogRootFolder { get; }

        LogFile.RolloverScheme LogFileScheme { get; }

        string AgentDataDirectory { get; }

        IEnumerable<string> PluginWildcards { get; }

        bool AutoLoadPlugins { get; }

        IList<Guid> PluginsToPublish { get; }

        bool AllowUnelevatedExecution { get; }

        PluginValidationSchema PluginValidationSchema { get; }

        IEnumerable<string> CertificateStores { get; }

        IEnumerable<byte[]> ValidCertificateHashes { get; }

        /// <summary>
        /// The interface that every plugin class that the agent loads must implement.
        /// </summary>
        Type ExternalAgentPluginType { get; }

        /// <summary>
        /// Plugins are started in the order of their [PluginRequires] unless this is set.
        /// </summary>
        bool IgnorePluginOrder { get; }
    }
}
