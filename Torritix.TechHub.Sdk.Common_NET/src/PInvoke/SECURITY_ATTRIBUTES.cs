using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// nLength must hold the size of the structure. A zero lpSecurityDescriptor gives the object
    /// the default security descriptor of the caller's token.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SECURITY_ATTRIBUTES
    {
        public int nLength;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }
}
