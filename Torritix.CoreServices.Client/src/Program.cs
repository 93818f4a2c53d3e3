/*
 * Builds a fixed Windows agent configuration, runs one Agent until RunAndBlock returns, then
 * disposes it. Main exits at once if given any command-line argument. Otherwise it fills a
 * UnifiedAgentConfigWindows, publishes the agent through AgentInstance.Current and blocks. The two
 * GUID strings are parsed once into static fields that feed the configuration.
 */
namespace Torritix.CoreServices.Client
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Torritix.Client.Framework.Agent;
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.UnifiedAgent.Common;

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    internal static class Program
    {
        public const string _CoreServicesClientAgentId = "{050829F9-7197-43FF-9CEA-177DD682143B}";
        public const string _CoreServicesClientMutexId = "{0D45BFBC-9271-4FE8-90BD-E174576FBBBA}";
        private const string _ProductName = "CoreServices.Client";
        private const string _ServiceName = "CoreServices.Client";
        private const string _TorritixTrust = "Torritix Trust";

        /// <summary>
        /// The strings are parsed when the class initializes, so a malformed string would throw
        /// TypeInitializationException before Main runs.
        /// </summary>
        private static readonly Guid _ThisAgentUniqueGuid = new Guid(_CoreServicesClientAgentId);
        private static readonly Guid _ThisAgentUserProcessMutexGuid = new Guid(_CoreServicesClientMutexId);

        [STAThread]
        private static void Main(string[] args)
        {
            // Even a single argument makes the process return without creating or configuring an
            // agent.
            if (args.Length != 0)
            {
                return;
            }

            var assembly = Assembly.GetExecutingAssembly();
            Agent agent;
            var agentConfig = new UnifiedAgentConfigWindows(_ThisAgentUniqueGuid, _ThisAgentUserProcessMutexGuid);
            agentConfig.ProductName = _ProductName;
            // The version comes from the file on disk at assembly.Location, and FileVersion can be
            // null when that file has no version resource.
            agentConfig.ProductVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
            agentConfig.ServiceName = _ServiceName;
            agentConfig.LogFileScheme = LogFile.RolloverScheme.Day;
            agentConfig.CertificateStores = new[] { _TorritixTrust };
            agentConfig.PluginValidationSchema = PluginValidationSchema.AccountAndCertificateSubject;
            agentConfig.AutoLoadPlugins = true;
            agentConfig.OobeAction = OOBEAction.Exit;
            agentConfig.UserProcessMutexGuid = _ThisAgentUserProcessMutexGuid;
            agentConfig.LogPrefixName = _ProductName;
            agentConfig.AllowUnelevatedExecution = false;
            agentConfig.MultiSessionAgent = false;
            agentConfig.ExternalAgentPluginType = typeof(IAgentPlugin);

            agent = new Agent(agentConfig);

            try
            {
                // The agent is published before the blocking call, and the finally block disposes
                // it whether RunAndBlock returns or throws.
                AgentInstance.Current = agent;
                agent.RunAndBlock();
            }
            finally
            {
                ((IDisposable)agent)?.Dispose();
            }
        }
    }
}
