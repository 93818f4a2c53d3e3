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

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();
    }
}
