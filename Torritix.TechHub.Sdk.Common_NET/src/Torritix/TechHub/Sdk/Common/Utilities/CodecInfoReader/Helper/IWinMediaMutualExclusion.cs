/*
 * Extends IWinMediaStreamList; .NET COM interop lays out no inherited methods, so the three base
 * methods are redeclared with new first, and GetType and SetType follow them in the vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    [ComImport]
    [Guid("96406bde-2b2b-11d3-b36b-00c04f6108ff")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWinMediaMutualExclusion : IWinMediaStreamList
    {
        new void GetStreams([Out, MarshalAs(UnmanagedType.LPArray)] ushort[] pwStreamNumArray, [In, Out] ref ushort pcStreams);
        new void AddStream([In] ushort wStreamNum);
        new void RemoveStream([In] ushort wStreamNum);
        void GetType(out Guid pguidType);
        void SetType([In] ref Guid guidType);
    }
}
