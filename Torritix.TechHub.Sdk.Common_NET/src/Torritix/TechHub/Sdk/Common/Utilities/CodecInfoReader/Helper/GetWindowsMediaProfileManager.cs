/*
 * COM interface with one method that writes a profile object into a caller's StringBuilder as a
 * wide string; pdwLength is passed both ways, carrying a length in and back out.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    [ComImport]
    [Guid("d16679f2-6ca0-472d-8d31-2f5d55aee155")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface GetWindowsMediaProfileManager
    {
        void SaveProfile(
            [In, MarshalAs(UnmanagedType.Interface)]
        GetWindowsMediaProfile pIWMProfile,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszProfile,
            [In, Out] ref uint pdwLength);
    }
}
