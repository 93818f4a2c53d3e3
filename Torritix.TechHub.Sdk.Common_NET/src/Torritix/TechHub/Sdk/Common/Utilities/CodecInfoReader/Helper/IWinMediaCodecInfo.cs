/*
 * COM interface that counts codecs and their formats per Guid type; each Guid goes by pointer
 * through LPStruct, and GetCodecFormatCount picks one codec by index.
 */
using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    [ComVisible(true)]
    [ComImport]
    [Guid("a970f41e-34de-4a98-b3ba-e4b3ca7528f0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWinMediaCodecInfo
    {
        void GetCodecInfoCount([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType, out int pcCodecs);

        void GetCodecFormatCount([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType, [In] int dwCodecIndex,
        out int pcFormat);
    }
}
