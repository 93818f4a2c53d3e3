using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// Declarations of wtsapi32.dll functions, as the TechHub code calls them.
    /// </summary>
    public static class Wtsapi32
    {
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSQueryUserToken(uint SessionId, out IntPtr phToken);
    }
}
