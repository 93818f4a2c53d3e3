namespace Torritix.TechHub.DataManager.SubAgent;

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common;

internal class Program
{
    private const string ProductName = "DTP.DataManager.SubAgent";
    private const string ServiceName = "DTP.DataManager.Service";

    /// <summary>
    /// Both GUIDs are parsed when the type initializes, so a malformed literal throws before Main
    /// runs.
    /// </summary>
    private static readonly Guid UniqueAgentGuid = Guid.Parse("{d89d86a7-4c38-4256-aa40-42c7d8aaffeb}");
    private static readonly Guid UserProcessMutexGuid = Guid.Parse("{5798712d-38c3-4893-89fd-eb7938d3bc49}");

    private static void Main(string[] args)
    {
        // Logs and agent data share one folder, named after ProductName, under the known logs
        // location.
        var logAndDataFolder = Path.Combine(KnownFolders.Logs, ProductName);

        // ProductVersion is read from the file version of this executable, so it follows whatever
        // version the build stamps on it. Plugins are found by file-name wildcards, and only the
        // GUIDs listed in PluginsToPublish are published. AllowUnelevatedExecution is false, and
        // plugins are checked against the Torritix trust certificate store and the listed
        // certificate hashes.
        var uinifiedAgentConfig = new UnifiedAgentConfig(UniqueAgentGuid, UserProcessMutexGuid)
        {
            // General information
            ProductName = ProductName,
            ProductVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion,
            ServiceName = ServiceName,

            LogPrefixName = ProductName,
            LogDirectory = logAndDataFolder,
            AgentDataDirectory = logAndDataFolder,

            PluginWildcards =
            [
                "Torritix.Client.Framework.Plugin.*.dll",
                "Torritix.UnifiedAgent.*.dll",
                "Torritix.TechHub.DataStorePlugin.dll",
                "Torritix.TechHub.SecureFileStorePlugin.dll",
                "Torritix.TechHub.Instrumentation.DataManager.dll",
                "Torritix.TechHub.Commodity.DataManager.dll",
                "Torritix.DTM.Messaging.Plugin.dll"
            ],

            PluginsToPublish =
            [
                PluginInformation.Instrumentation.DataManager.Guid,
                PluginInformation.Commodity.DataManager.Guid,
                PluginInformation.DataManager.DataStorePlugin.Guid,
                PluginInformation.DataManager.SecureFileStorePlugin.Guid,
                PluginInformation.DataManager.MessageBusPlugin.Guid
             ],
            AllowUnelevatedExecution = false,
            PluginValidationSchema = PluginValidationSchema.AllowTorritixTrusted,
            CertificateStores = [CommonValues.TorritixTrustCertificateStore],
            ValidCertificateHashes = CommonValues.ValidCertificateHashes,
        };

        uinifiedAgentConfig.RunAgent(true);
    }
}
