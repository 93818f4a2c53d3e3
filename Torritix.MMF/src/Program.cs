/*
 * Builds the settings for the agent host and runs the agent until it stops. Main fills a
 * UnifiedAgentConfig with the two fixed Guids, the product and service names, a version read from
 * the running assembly's file, plugin file patterns and certificate settings. It then hands that
 * config to an Agent and waits on RunAndBlock.
 */
using System;
using System.Reflection;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

namespace Torritix.MMF
{
    internal class Program
    {
        /// <summary>
        /// This value is also used as LogPrefixName, so renaming the product changes the log prefix
        /// too.
        /// </summary>
        private const string ProductName = "BraveLix.SubAgent";
        /// <summary>
        /// This has the same text as ProductName but is assigned to ServiceName on its own, so the
        /// two can differ.
        /// </summary>
        private const string ServiceName = "BraveLix.SubAgent";

        // This Guid is unique to this agent. Do not change.
        private static readonly Guid UniqueAgentGuid = new("{9D34898C-B460-4001-BDE5-B6A68F2E82E4}");

        // This Guid must be different for the different pro-agents running on the same mutex namespace.
        // It is used for detecting whether an instance of the agent is already running in the user process.
        private static readonly Guid UserProcessMutexGuid = new("{6BBE2DE0-6E88-4455-BA23-58ED2CF49B7E}");

        static void Main()
        {
            // ProductVersion is the FileVersion of the executing assembly's file on disk.
            // PluginWildcards are file-name patterns. Plugin checks are set up through the Windows
            // validation schema, one certificate store name and three 20-byte hash values.
            var config = new UnifiedAgentConfig(UniqueAgentGuid, UserProcessMutexGuid)
            {
                ProductName = ProductName,
                ProductVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion,
                ServiceName = ServiceName,
                LogPrefixName = ProductName,
                PluginWildcards = new[] {
                        "Torritix.Client.Framework.Plugin.*.dll",
                        "Torritix.UnifiedAgent.*.dll",
                        "Torritix.ModelManagement.Framework.Sdk.dll",
                        "Torritix.MMF.BraveLix.Plugin.dll",
                        "Torritix.TechHub.Instrumentation.Sdk.dll",
                        "Torritix.Policy.Manager.Client.dll",
                        "Torritix.Policy.Adapter.Intune.dll",
                        "Torritix.ModelManagement.Framework.PolicyPlugin.dll"
                },
                AllowUnelevatedExecution = false,
                PluginValidationSchema = PluginValidationSchema.Windows,
                CertificateStores = new[] { "Torritix Trust" },
                ValidCertificateHashes = new[]
                {
                    new byte[] { 0x42, 0xd5, 0xed, 0x33, 0x94, 0xb2, 0x72, 0x67, 0x2d, 0x4a, 0xcc, 0xfb, 0xd7, 0xfe, 0x9f, 0xc8, 0x8b, 0xe8, 0xcf, 0x59 },
                    new byte[] { 0x28, 0xaa, 0x7a, 0xe0, 0xe5, 0x3c, 0xf9, 0x52, 0x72, 0x64, 0xd2, 0x77, 0xc2, 0x1d, 0xf3, 0x6f, 0x7f, 0x6e, 0xee, 0xee },
                    new byte[] { 0x89, 0xb0, 0xed, 0x0d, 0x53, 0x1c, 0xc5, 0xaf, 0x10, 0x4f, 0xa9, 0xad, 0xdd, 0x8e, 0xbe, 0x91, 0xbb, 0x1e, 0x77, 0xb8 }
                }
            };

            // With the using declaration, the agent is disposed when Main exits, which happens
            // only after RunAndBlock returns.
            using var agent = new Agent(config);
            // This blocks the main thread, so the process stays alive for as long as the agent
            // runs.
            agent.RunAndBlock();
        }
    }
}
