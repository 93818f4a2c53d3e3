/*
 * Builds a Windows agent configuration from fixed names and GUIDs and runs it as a DTHService
 * under the service control manager. Main exits at once if given any command-line argument.
 * Otherwise it reads the running assembly's file version, fills in the logging, recovery and
 * plugin-publishing settings, and blocks in ServiceBase.Run.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.ServiceProcess;

namespace Torritix.TechHub
{
    using System.Collections.Generic;

    using Torritix.Client.Framework.Common;
    using Torritix.UnifiedAgent.Common;
    using Torritix.UnifiedAgent.Common.UaPipe.Messages;

    internal static class Program
    {
        private const string _CompanyName = "Torritix";
        private const string _ProductName = "Torritix TechHub";
        private const string _ServiceName = "TorritixTechHub";
        /// <summary>
        /// These two plugin IDs are the only entries placed in PluginsToPublish below.
        /// </summary>
        internal static readonly Guid SubAgentControlManagerPluginGuid = new Guid("{81A4954E-309F-469C-8999-F8204F503245}");
        internal static readonly Guid SubAgentControlClientPluginGuid = new Guid("{D2CA9267-AFA8-45AA-82F4-9BC36031E4A3}");

        /// <summary>
        /// Passed to the config constructor together with the user-process mutex GUID; both fields
        /// are read only in Main.
        /// </summary>
        private static Guid ThisAgentUniqueGuid = new Guid("{E5D10CC6-A31E-40B7-A107-8E085DCA3D19}");                // DTH Agent
        private static Guid ThisAgentUserProcessMutexGuid = new Guid("{BBBFFD95-6C9E-4B59-9DBB-7932AB6A4890}");

        /// <summary>
        /// The main entry point for the Torritix Client Agent Service
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Any argument, whatever its value, ends the process without starting the service;
            // only a launch with no arguments reaches the setup.
            if (args.Length != 0)
            {
                return;
            }

            // GetExecutingAssembly resolves to this program's own assembly, so ProductVersion is
            // this executable's file version.
            var thisAssembly = Assembly.GetExecutingAssembly();
            var config = new UnifiedAgentConfigWindows(ThisAgentUniqueGuid, ThisAgentUserProcessMutexGuid, UnifiedAgentPluginLoadBehavior.AdhocLoadingIgnorePluginOrder)
            {
                CompanyName = _CompanyName,
                ProductName = _ProductName,
                ServiceName = _ServiceName,
                ProductVersion = FileVersionInfo.GetVersionInfo(thisAssembly.Location).FileVersion,
                StopAgentOnShutdown = true,
                AllowUnelevatedExecution = false,
                LogFileScheme = LogFile.RolloverScheme.UniqueFile,
                LogPrefixName = _ServiceName,
                FailureRecoveryAction = FailureAction.RebootNow,
                OobeAction = OOBEAction.Ignore,
                QuietPeriodAction = QuietPeriodAction.BlockPluginsIgnoreServiceExecution,
                PluginsToPublish = new List<Guid>()
                {
                    SubAgentControlManagerPluginGuid,
                    SubAgentControlClientPluginGuid
                },
            };

            var dthService = new DTHService(config);
            // ServiceBase.Run blocks until the service stops, so Main returns only after that.
            ServiceBase.Run(dthService);
        }
    }
}
