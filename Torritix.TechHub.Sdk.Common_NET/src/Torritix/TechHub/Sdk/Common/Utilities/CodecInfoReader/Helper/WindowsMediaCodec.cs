/*
 * Wraps the native WMCreateProfileManager export of WMVCore.dll so callers can get a Windows Media
 * profile manager COM interface through a single managed call that reports failure as an
 * exception.
 */
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper;

public static class WindowsMediaCodec
{
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("WMVCore.dll",
               CharSet = CharSet.Unicode,
               ExactSpelling = true,
               EntryPoint = "WMCreateProfileManager",
               CallingConvention = CallingConvention.StdCall,
               SetLastError = true)]
    private static extern Int32 WindowsMediaCreateProfileManager([MarshalAs(UnmanagedType.Interface)] out GetWindowsMediaProfileManager ppProfileManager);

    public static GetWindowsMediaProfileManager? InitiateProfileManager()
    {
        GetWindowsMediaProfileManager? profileManager = null;
        // A failing HRESULT is turned into a managed exception here, so the method returns only
        // after the native call has succeeded.
        Marshal.ThrowExceptionForHR(WindowsMediaCreateProfileManager(out profileManager));
        return profileManager;
    }
}
