namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The security of the current process.
    /// </summary>
    public static class ProcessSecurityHelperWrapper
    {
        /// <summary>
        /// True when the process runs elevated (an administrator's elevated token, or root).
        /// </summary>
        public static bool IsCurrentProcessRunningElevated() => Environment.IsPrivilegedProcess;
    }
}
