using System.Security.Principal;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Torritix.Client.Framework.Common.Platform
{
    /// <summary>
    /// The platform that this process runs on.
    /// </summary>
    public static class Instance
    {
        public static Family Family => OperatingSystem.IsWindows() ? Family.Windows : Family.Unix;

        public static string GetLocalHostName() => Dns.GetHostName();

        /// <summary>
        /// The machine's GUID that Windows sets at install.
        /// </summary>
        public static string GetUniqueDeviceId()
        {
            using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
            return key?.GetValue("MachineGuid") as string;
        }

        /// <summary>
        /// The session of the user at the console, or uint.MaxValue when none is attached.
        /// </summary>
        public static uint GetActiveUserSessionId() => WTSGetActiveConsoleSessionId();

        public static string CommonAppDataFolder => Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// The account of this process, as DOMAIN\user.
        /// </summary>
        public static string CurrentUserName => $@"{Environment.UserDomainName}\{Environment.UserName}";

        /// <summary>
        /// The SID of an account, or null when no account has the name.
        /// </summary>
        public static SecurityIdentifier GetLocalAccountSid(string accountName)
        {
            try
            {
                return (SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier));
            }
            catch (IdentityNotMappedException)
            {
                return null;
            }
        }

        /// <summary>
        /// How many sessions have a user signed in and active (WTSEnumerateSessions).
        /// </summary>
        public static int GetActiveUserSessionsCount()
        {
            const int WTSActive = 0;
            if (!WTSEnumerateSessions(IntPtr.Zero, 0, 1, out var sessions, out var count))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }

            try
            {
                var size = Marshal.SizeOf<WtsSessionInfo>();
                return Enumerable.Range(0, count)
                    .Count(i => Marshal.PtrToStructure<WtsSessionInfo>(sessions + i * size).State == WTSActive);
            }
            finally
            {
                WTSFreeMemory(sessions);
            }
        }

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [StructLayout(LayoutKind.Sequential)]
        private struct WtsSessionInfo
        {
            public int SessionId;
            public IntPtr WinStationName;
            public int State;
        }

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSEnumerateSessions(IntPtr server, int reserved, int version, out IntPtr sessionInfo, out int count);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr memory);
    }
}
