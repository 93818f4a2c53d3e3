using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    /// <summary>
    /// The codec information interface of the Windows Media format SDK that also names each codec
    /// (IWMCodecInfo2). COM interop does not carry base interface methods into a derived vtable, so
    /// the three methods of <see cref="IWinMediaCodecInfo"/> are repeated first, in their order.
    /// </summary>
    [ComImport]
    [Guid("aa65e273-b686-4056-91ec-dd768d4df710")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWinMediaCodecInfoAlt
    {
        void GetCodecInfoCount([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType, out int pcCodecs);

        void GetCodecFormatCount([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType, [In] int dwCodecIndex, out int pcFormat);

        void GetCodecFormat([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType, [In] int dwCodecIndex, [In] int dwFormatIndex,
            [MarshalAs(UnmanagedType.Interface)] out IWinMediaStreamConfig ppIStreamConfig);

        /// <summary>
        /// Called with a null buffer, it gives the length of the name, terminator included.
        /// </summary>
        void GetCodecName([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType, [In] int dwCodecIndex,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszName, ref int pcchName);
    }
}
