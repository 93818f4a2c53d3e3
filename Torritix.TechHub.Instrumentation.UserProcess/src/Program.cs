/*
 * Entry point of a per-session user process. It refuses to run without administrator rights, finds
 * the active user session, and takes a global named mutex for that session before starting the
 * agent, so a second instance in the same session exits. StartAndRunSubAgent configures a fixed
 * set of plugin DLLs with certificate validation and hands control to RunAgent. The mutex stays
 * held until that call returns or throws.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common;
using Torritix.UnifiedAgent.Common;
using PInvoke;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Torritix.TechHub.Instrumentation.UserProcess
{
    internal class Program
    {
        private const string ProductName = "DTP.Instrumentation.UserProcess";
        private const string ServiceName = "DTP.Instrumentation.UserProcess";
        private static readonly Guid UniqueAgentGuid = new Guid("{7018ebe4-87d9-4416-b8f7-5ee67d67e934}");
        private static readonly Guid UserProcessMutexGuid = new Guid("{f969c584-7f2b-4396-ae92-57c9443f6f7a}");
        /// <summary>
        /// Written once in Main before the agent starts; UserProcessPlugin compares session-change
        /// events against it.
        /// </summary>
        internal static uint SessionId;
        private static void EarlyLog(string message)
        {
            // Used before the agent and its log are set up, so messages go to System.Diagnostics
            // trace listeners.
            Trace.WriteLine(message);
        }

        static void Main(string[] args)
        {
            WindowsIdentity wid = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(wid);

            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                EarlyLog("User process must be started with admin's privileges");
                return;
            }
            uint sessionId = Torritix.Client.Framework.Common.Platform.Instance.GetActiveUserSessionId();
            // uint.MaxValue is the failure value of this call; the Win32 last error is logged
            // alongside it.
            if (sessionId == uint.MaxValue)
            {
                var err = Kernel32.GetLastError();
                EarlyLog($"Failed to get the active session ID, err = {err}");
                return;
            }
            SessionId = sessionId;

            // The session id limits the lock to one session, while the Global prefix makes the
            // name visible across sessions; for session 2 the name is Global\S2- followed by the
            // agent GUID.
            var mutexName = $@"Global\S{sessionId}-{UniqueAgentGuid}";
            // Administrators get full control so another elevated instance under a different account
            // can still open and wait on the mutex.
            var securityRule = new MutexAccessRule(
                                identity: new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                                eventRights: MutexRights.FullControl,
                                type: AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(securityRule);
            // initiallyOwned is false, so ownership is taken only by the WaitOne below.
            using var mutex = new Mutex(false, mutexName);
            mutex.SetAccessControl(securitySettings);
            try
            {
                var timeout = TimeSpan.FromSeconds(3.0);
                // If another live process keeps the mutex for the whole 3 seconds, this instance
                // exits without running the agent.
                bool acquired = mutex.WaitOne(timeout);
                if (!acquired)
                {
                    EarlyLog("Another process is holding the mutex; exit program quietly.");
                    return;
                }
            }
            catch (AbandonedMutexException e)
            {
                // An abandoned mutex means its previous owner exited without releasing it; the
                // wait still grants ownership, so startup continues.
                EarlyLog($"The mutex is acquired with notice: {e}");
            }
            try
            {
                StartAndRunSubAgent();
            }
            finally
            {
                // Reached only after the wait above gave this thread ownership, which a release
                // requires.
                mutex.ReleaseMutex();
            }
        }

        private static void StartAndRunSubAgent()
        {
            string logDir = Path.Combine(KnownFolders.Logs, $"{ProductName}");
            var config = new UnifiedAgentConfig(UniqueAgentGuid, UserProcessMutexGuid)
            {
                ProductName = ProductName,
                ProductVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion!,
                ServiceName = ServiceName,
                LogPrefixName = ProductName,
                LogDirectory = logDir,
                PluginWildcards = new[]{
                    "Torritix.TechHub.Plugins.AmdGraphicPerfCollector.dll",
                    "Torritix.TechHub.Plugins.ForegroundAppCollector.dll",
                    "Torritix.TechHub.Plugins.MonitorCollector.dll",
                    "Torritix.TechHub.Plugins.SoftwareInventoryPlugin.dll",
                    "Torritix.TechHub.Plugins.SystemNotificationSupport.dll",
                    "Torritix.TechHub.Plugins.SystemGlobalsSupport.dll",
                },
                AllowUnelevatedExecution = false,
                MultiSessionAgent = true,
                PluginValidationSchema = PluginValidationSchema.DynamicCertThumbprint,
                CertificateStores = new[] { CommonValues.TorritixTrustCertificateStore },
                ValidCertificateHashes = CommonValues.ValidCertificateHashes,
            };

            // The mutex taken in Main remains held until this call returns.
            config.RunAgent(new[] { "UseSwitchLogger" }, registerForShutdown: true);
        }
    }

}
