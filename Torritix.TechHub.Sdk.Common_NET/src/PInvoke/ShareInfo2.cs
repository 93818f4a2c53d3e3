using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// A shared resource as NetShareEnum gives it at level 2: its name, type, remark, permissions,
    /// use limits, local path and password.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct ShareInfo2
    {
        public string NetName;
        public uint ShareType;
        public string Remark;
        public int Permissions;
        public int MaxUsers;
        public int CurrentUsers;
        public string Path;
        public string Password;
    }
}
