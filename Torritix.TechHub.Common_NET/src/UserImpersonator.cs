using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using PInvoke;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Runs work as, and hands out the tokens of, the user signed in at a session. Querying another
    /// session's token needs the caller to run as LocalSystem (SE_TCB_NAME).
    /// </summary>
    public static class UserImpersonator
    {
        /// <summary>
        /// The identity this process (or the impersonating thread) currently runs as.
        /// </summary>
        public static WindowsIdentity GetCurrentUser()
        {
            return WindowsIdentity.GetCurrent();
        }

        /// <summary>
        /// Gets the primary token of the user signed in at the given session. The caller owns the
        /// returned handle and closes it with CloseHandle.
        /// </summary>
        /// <param name="sessionId">The terminal services session id</param>
        /// <param name="throwOnError">Throw when no token can be had; otherwise return <see cref="IntPtr.Zero"/></param>
        public static IntPtr GetTokenFromSession(uint sessionId, bool throwOnError)
        {
            if (!WTSQueryUserToken(sessionId, out IntPtr token))
            {
                if (throwOnError)
                {
                    throw new Win32Exception(Marshal.GetLastPInvokeError(), $"Failed to query the user token of session {sessionId}");
                }
                return IntPtr.Zero;
            }
            return token;
        }

        /// <summary>
        /// Duplicates a token into a primary token that can start a process as its user
        /// (CreateProcessAsUser), along with the security attributes used for the duplicate.
        /// The caller owns both the given and the returned handle.
        /// </summary>
        public static (IntPtr Token, SECURITY_ATTRIBUTES SecurityAttributes) DuplicateToken(IntPtr token)
        {
            var securityAttributes = new SECURITY_ATTRIBUTES();
            securityAttributes.nLength = Marshal.SizeOf(securityAttributes);
            IntPtr duplicate = IntPtr.Zero;
            if (!Advapi32.DuplicateTokenEx(token,
                                           (uint)Advapi32.TokenAllAccess,
                                           ref securityAttributes,
                                           SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation,
                                           TOKEN_TYPE.TokenPrimary,
                                           ref duplicate))
            {
                throw new Win32Exception(Marshal.GetLastPInvokeError(), "Failed to duplicate the user token");
            }
            return (duplicate, securityAttributes);
        }

        /// <summary>
        /// Runs the action impersonating the user signed in at the active console session. The
        /// impersonation flows into the action's continuations until its task completes.
        /// </summary>
        /// <param name="action">The asynchronous work to run as the user</param>
        /// <param name="throwOnError">Throw when there is no signed-in user; otherwise run the action as the current user</param>
        public static Task RunAsLoggedOnUser(Func<Task> action, bool throwOnError)
        {
            uint sessionId = WTSGetActiveConsoleSessionId();
            IntPtr token = sessionId == Advapi32.InvalidSessionId
                ? IntPtr.Zero
                : GetTokenFromSession(sessionId, throwOnError);
            if (token == IntPtr.Zero)
            {
                if (throwOnError)
                {
                    throw new InvalidOperationException("No user is signed in at the active console session");
                }
                return action();
            }

            WindowsIdentity identity;
            try
            {
                // WindowsIdentity keeps its own duplicate of the token.
                identity = new WindowsIdentity(token);
            }
            finally
            {
                CloseHandle(token);
            }
            return RunImpersonatedAsync(identity, action);
        }

        private static async Task RunImpersonatedAsync(WindowsIdentity identity, Func<Task> action)
        {
            // The identity (and its token) must live until the action's task has completed.
            using (identity)
            {
                await WindowsIdentity.RunImpersonatedAsync(identity.AccessToken, action);
            }
        }

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
