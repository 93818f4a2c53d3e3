using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Torritix.Client.Framework.Common.Plugins
{
    /// <summary>
    /// The user signed in at a Windows session, as plugins that keep a user's settings look it up.
    /// </summary>
    public static class SessionUserHelper
    {
        /// <summary>
        /// The SID of the user signed in at the session, or null when nobody is.
        /// </summary>
        public static string GetSidForSessionId(uint sessionId)
        {
            if (!WTSQueryUserToken(sessionId, out var token))
            {
                return null;
            }

            try
            {
                using var identity = new WindowsIdentity(token);
                return identity.User?.Value;
            }
            finally
            {
                CloseHandle(token);
            }
        }

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
