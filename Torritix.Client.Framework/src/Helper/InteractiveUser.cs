using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// A user whose identity the service can impersonate: the one signed in at the active console
    /// session, or the one that this process runs as.
    /// </summary>
    public sealed class InteractiveUser : IDisposable
    {
        private InteractiveUser(WindowsIdentity identity)
        {
            Identity = identity;
        }

        public WindowsIdentity Identity { get; }

        /// <summary>
        /// The user signed in at the active console session, or null when nobody is.
        /// </summary>
        public static InteractiveUser FindActive()
        {
            var sessionId = Common.Platform.Instance.GetActiveUserSessionId();
            if (sessionId == uint.MaxValue || !WTSQueryUserToken(sessionId, out var token))
            {
                return null;
            }

            try
            {
                return new InteractiveUser(new WindowsIdentity(token));
            }
            finally
            {
                CloseHandle(token);
            }
        }

        /// <summary>
        /// The user that this process runs as.
        /// </summary>
        public static InteractiveUser FindCurrent() => new InteractiveUser(WindowsIdentity.GetCurrent());

        public void Dispose() => Identity?.Dispose();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
