namespace Torritix.ModelManagement.Framework
{
    using Torritix.Client.Framework.Agent;
    using Torritix.Client.Framework.Common;
    using Torritix.UnifiedAgent.Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Program.cs is the entry point for the ModelManagement Agent executable. Configures and starts up
    /// the UnifiedAgentBase Agent which in turn loads and runs any plugins defined in its config.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Product name used by plugins to identify the product. Set in the AgentConfig.ProductName
        /// datafield in the Main method.
        /// </summary>
        private const string ProductName = "Torritix.ModelManagement.Framework.Subagent";

        /// <summary>
        /// The Service name of the subagent.
        /// </summary>
        private const string ServiceName = "Torritix.ModelManagement.Framework";

        /// <summary>
        /// Unique guid for the Torritix.ModelManagement.Framework.Subagent
        /// </summary>
        private static readonly Guid UniqueAgentGuid = new Guid("{48701f13-32b1-491b-af8a-6087af642cd1}");

        /// <summary>
        /// Mutex name for user process
        /// </summary>
        private static readonly Guid UserProcessMutexGuid = new Guid("{8e07d31b-8eb8-4cf9-9683-54320a9e0070}");

        /// <summary>
        /// The Program's Main method that constructs the Agent, injects our AgentConfig values and then runs the
        /// Agent (which blocks for the lifetime of the service).
        /// </summary>
        private static void Main()
        {
            // Layer the ModelManagement Agent values over the top of BaseAgentConfig values.
            IAgentConfig config = new UnifiedAgentConfig(UniqueAgentGuid, UserProcessMutexGuid)
            {
                ProductName = ProductName,
                ProductVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion,
                ServiceName = ServiceName,
                LogPrefixName = ProductName,

                PluginWildcards = new[] { "Torritix.Client.Framework.Plugin.*.dll",
                "Torritix.UnifiedAgent.*.dll",
                "Torritix.ModelManagement.Framework.*Plugin.dll",
                "Torritix.Policy.Adapter.Intune.dll",
                "Torritix.Policy.Manager.Client.dll",
                "Torritix.TechHub.Instrumentation.Sdk.dll"},

                // True because existing product plugins are stored here ("auto-load").
                AutoLoadPlugins = true,

                // This plugin will be published to the event bus
                PluginsToPublish = new List<Guid>
                {
                    new Guid("{118d4655-9ffb-48c2-8bb6-d3ef2abcc496}"),
                },

                AllowUnelevatedExecution = false,
                PluginValidationSchema = PluginValidationSchema.Identity,
                CertificateStores = new[] { "Torritix Trust" },

                // This is a list of possible sha1 hash values of all the ModelManagement
                // Agent signing certificates that we have published. We've rotated certs over time and we want
                // to make sure we can upgrade from all past versions we've published.
                ValidCertificateHashes = new[]
                {
                    new byte[] /* "SN-2" 2022 Certificate */
                    {
                        0x42, 0xd5, 0xed, 0x33, 0x94, 0xb2, 0x72, 0x67,
                        0x2d, 0x4a, 0xcc, 0xfb, 0xd7, 0xfe, 0x9f, 0xc8,
                        0x8b, 0xe8, 0xcf, 0x59,
                    },
                    new byte[] /* "SN-0" 2012 Certificate*/
                    {
                        0x28, 0xaa, 0x7a, 0xe0, 0xe5, 0x3c, 0xf9, 0x52,
                        0x72, 0x64, 0xd2, 0x77, 0xc2, 0x1d, 0xf3, 0x6f,
                        0x7f, 0x6e, 0xee, 0xee,

                    },
                    new byte[] /* "SN-1" 2018 Certificate*/
                    {
                        0x89, 0xb0, 0xed, 0x0d, 0x53, 0x1c, 0xc5, 0xaf,
                        0x10, 0x4f, 0xa9, 0xad, 0xdd, 0x8e, 0xbe, 0x91,
                        0xbb, 0x1e, 0x77, 0xb8,
                    },
                },
            };

            // Instantiate the DCF Agent and kick it off
            using (Agent agent = new Agent(config))
            {
                // Control stays here until the agent stops, so anything placed after this call
                // runs only at shutdown. Because the call sits inside the using block, the agent
                // is disposed whether it returns normally or throws, and any exception then leaves
                // Main. The config is fully built before the Agent is constructed, so every value
                // above, including the plugin wildcards, the published plugin guid, the
                // certificate stores and the accepted certificate hashes, is already in place when
                // the agent starts. Elevation is required because AllowUnelevatedExecution is
                // false. The reported ProductVersion is the file version of this executable, so it
                // changes only when the assembly's file version changes.
                agent.RunAndBlock();
            }
        }
    }
}
