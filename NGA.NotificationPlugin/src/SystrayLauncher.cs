using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Starts the installed product's systray application in the session of the user signed in at the
    /// console, as that user, so that it takes the waiting operations. It needs the user's token
    /// (wtsapi32) and CreateProcessAsUser, which only Windows gives.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class SystrayLauncher : ISystrayLauncher
    {
        private ILog Log { get; }

        private Func<INotificationProtocolURI> GetNotificationProtocolUriPluginFunc { get; }

        public SystrayLauncher(ILog log, Func<INotificationProtocolURI> getNotificationProtocolUriPluginFunc)
        {
            Log = log;
            GetNotificationProtocolUriPluginFunc = getNotificationProtocolUriPluginFunc;
        }

        public async Task<bool> LaunchAsync(Guid systrayId)
        {
            Log.Info($"{nameof(SystrayLauncher)}.{nameof(LaunchAsync)} {systrayId}");
            try
            {
                var protocolPlugin = GetNotificationProtocolUriPluginFunc();
                var protocols = protocolPlugin is null ? null : await protocolPlugin.GetInstalledProtocolURIs();
                var application = protocols?.FirstOrDefault()?.DefaultApplicationName;
                if (string.IsNullOrWhiteSpace(application))
                {
                    Log.Warning($"{nameof(LaunchAsync)}: no installed systray application");
                    return false;
                }

                if (!WTSQueryUserToken(WTSGetActiveConsoleSessionId(), out var token))
                {
                    Log.Warning($"{nameof(LaunchAsync)}: no user signed in at the console");
                    return false;
                }

                try
                {
                    var startupInfo = new StartupInfo { cb = Marshal.SizeOf<StartupInfo>(), lpDesktop = @"winsta0\default" };
                    if (!CreateProcessAsUser(token, null, application, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, null, ref startupInfo, out var processInformation))
                    {
                        Log.Warning($"{nameof(LaunchAsync)}: {application} could not be started ({Marshal.GetLastWin32Error()})");
                        return false;
                    }

                    CloseHandle(processInformation.hProcess);
                    CloseHandle(processInformation.hThread);
                    return true;
                }
                finally
                {
                    CloseHandle(token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"{nameof(LaunchAsync)} failed: " + ex.Message);
                return false;
            }
        }

        public void Dispose()
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct StartupInfo
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessInformation
        {
            public IntPtr hProcess, hThread;
            public int dwProcessId, dwThreadId;
        }

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcessAsUser(IntPtr token, string? applicationName, string commandLine, IntPtr processAttributes, IntPtr threadAttributes,
            bool inheritHandles, uint creationFlags, IntPtr environment, string? currentDirectory, ref StartupInfo startupInfo, out ProcessInformation processInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
