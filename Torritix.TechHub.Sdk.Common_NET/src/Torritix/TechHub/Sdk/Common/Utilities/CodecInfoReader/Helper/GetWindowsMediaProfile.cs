/*
 * COM interface on IUnknown whose two methods take the first vtable slots in declaration order;
 * one adds an existing mutual exclusion, the other returns a new one.
 */
using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.CodecInfoReader.Helper
{
    [ComImport]
    [Guid("96406bdb-2b2b-11d3-b36b-00c04f6108ff")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface GetWindowsMediaProfile
    {
        void AddMutualExclusion([In, MarshalAs(UnmanagedType.Interface)]
        IWinMediaMutualExclusion pME);

        void CreateNewMutualExclusion([MarshalAs(UnmanagedType.Interface)] out IWinMediaMutualExclusion ppME);
    }
}
