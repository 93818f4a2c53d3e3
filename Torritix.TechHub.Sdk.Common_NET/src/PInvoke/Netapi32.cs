using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// NetShareEnum allocates the buffer itself. Free it with NetApiBufferFree whenever it is
    /// non-zero, including when more data remains. A null serverName means the local computer. -1
    /// as preferredMaxLen asks for all entries at once, level selects the entry struct, and resume
    /// starts at 0.
    /// </summary>
    public static class Netapi32
    {
        private const string NetApiDllFilePath = "netapi32.dll";

        /// <summary>Retrieves information about each shared resource on a server.</summary>
        /// <returns>System error codes. Can be a combination of the following: boolean, NERR_BASE, or other.</returns>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(NetApiDllFilePath, CharSet = CharSet.Unicode)]
        public static extern int NetShareEnum(string serverName, int level, out IntPtr buffer, int preferredMaxLen, out int entriesRead, out int totalEntries, ref int resume);

        /// <summary>Frees the memory that the NetApiBufferAllocate function allocates. Also frees memory allocated by other network functions.</summary>
        /// <returns>NERR_Success or system error code.</returns>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(NetApiDllFilePath, SetLastError = true)]
        public static extern int NetApiBufferFree(IntPtr buffer);
    }
}
