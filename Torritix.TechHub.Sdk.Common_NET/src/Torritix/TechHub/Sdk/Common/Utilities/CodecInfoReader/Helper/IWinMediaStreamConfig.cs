/*
 * COM interface reading one stream's type Guid and its number through out parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    [ComImport]
    [Guid("96406bdc-2b2b-11d3-b36b-00c04f6108ff")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWinMediaStreamConfig
    {
        void GetStreamType(out Guid pguidStreamType);
        void GetStreamNumber(out ushort pwStreamNum);
    }
}
