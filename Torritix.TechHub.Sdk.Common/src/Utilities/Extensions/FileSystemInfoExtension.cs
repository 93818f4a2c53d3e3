/*
 * Reports whether an existing file or directory is a symbolic link or mount point by reading its
 * reparse tag through the Win32 FindFirstFileEx call.
 */
using PInvoke;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class FileSystemInfoExtension
{
    public static bool IsSymLink(this FileSystemInfo fileInfo)
    {
        // Missing entries and entries without the reparse-point attribute return false without a
        // native call.
        if (!fileInfo.Exists || !fileInfo.Attributes.HasFlag(FileAttributes.ReparsePoint))
        {
            return false;
        }

        var handle = Kernel32.FindFirstFileEx(fileInfo.FullName, 
            Kernel32.FINDEX_INFO_LEVELS.FindExInfoStandard, out Kernel32.WIN32_FIND_DATA findData,
            Kernel32.FINDEX_SEARCH_OPS.FindExSearchNameMatch, IntPtr.Zero,0);

        // A handle of -1 means the lookup failed, and the Win32 error code is put in the
        // IOException.
        if (handle.ToInt64() == -1)
        {
            throw new IOException($"{fileInfo.FullName} cannot be resolved. (error  {System.Runtime.InteropServices.Marshal.GetLastWin32Error()}");
        }
        using var _ = new Disposable(() => Kernel32.FindClose(handle));
            
        // For reparse points, Reserved0 holds the reparse tag.
        return findData.Reserved0 is Kernel32.ReparseTagType.IO_REPARSE_TAG_SYMLINK or Kernel32.ReparseTagType.IO_REPARSE_TAG_MOUNT_POINT;
    }
}
