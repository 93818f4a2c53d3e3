using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// A part of a device topology (IPart); the slots before Activate are declared so that it stands
    /// in its place.
    /// </summary>
    [ComImport, Guid("AE2DE0E4-5BCA-4F2D-AA46-5D13F8FDB3A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPart
    {
        [PreserveSig] int GetName(out IntPtr name);

        [PreserveSig] int GetLocalId(out uint id);

        [PreserveSig] int GetGlobalId(out IntPtr id);

        [PreserveSig] int GetPartType(out int type);

        [PreserveSig] int GetSubType(out Guid subType);

        [PreserveSig] int GetControlInterfaceCount(out uint count);

        [PreserveSig] int GetControlInterface(uint index, out IntPtr controlInterface);

        [PreserveSig] int EnumPartsIncoming(out IntPtr parts);

        [PreserveSig] int EnumPartsOutgoing(out IntPtr parts);

        [PreserveSig] int GetTopologyObject(out IntPtr topology);

        [PreserveSig] int Activate(uint clsCtx, ref Guid iid, [MarshalAs(UnmanagedType.IUnknown)] out object instance);
    }
}
