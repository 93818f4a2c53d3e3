/*
 * COM interface over a list of stream numbers: GetStreams fills a caller array with its count
 * passed both ways, and AddStream or RemoveStream change one entry.
 */
using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    [ComImport]
    [Guid("96406bdd-2b2b-11d3-b36b-00c04f6108ff")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWinMediaStreamList
    {
        void GetStreams([Out, MarshalAs(UnmanagedType.LPArray)] ushort[] pwStreamNumArray, [In, Out] ref ushort pcStreams);

        void AddStream([In] ushort wStreamNum);

        void RemoveStream([In] ushort wStreamNum);
    }

}
