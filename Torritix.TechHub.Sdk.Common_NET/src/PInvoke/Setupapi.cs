using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// SetupAPI device enumeration. Every device information set returned by SetupDiGetClassDevs
    /// belongs to the caller and is freed with SetupDiDestroyDeviceInfoList. A failed
    /// SetupDiGetClassDevs returns INVALID_HANDLE_VALUE (-1), not zero.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    public static class Setupapi
    {
        private const string SetupApiDllFilePath = "setupapi.dll";

        #region Members

        /// <summary>Only devices that are present in the system.</summary>
        public const uint DIGCF_PRESENT = 0x00000002;

        /// <summary>Devices that expose interfaces of the given interface class, instead of devices of a setup class.</summary>
        public const uint DIGCF_DEVICEINTERFACE = 0x00000010;

        /// <summary>Flags of SetupDiGetClassDevs.</summary>
        [Flags]
        public enum DIGCF : uint
        {
            /// <summary>Devices of every setup class; the class GUID is ignored.</summary>
            DIGCF_ALLCLASSES = 0x00000004,
        }

        /// <summary>Flags of SetupDiGetClassDevs.</summary>
        [Flags]
        public enum SetupDiGetClassDevsFlags : uint
        {
            /// <summary>Devices of every setup class; the class GUID is ignored.</summary>
            DIGCF_ALLCLASSES = 0x00000004,
        }

        /// <summary>
        /// SP_DEVINFO_DATA: one device of a device information set. Size must hold the size of the
        /// structure before the structure is passed in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SpDevInfoData
        {
            public uint Size;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        /// <summary>
        /// SP_DEVICE_INTERFACE_DATA: one device interface of a device information set. Size must
        /// hold the size of the structure before the structure is passed in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SpDeviceInterfaceData
        {
            public uint Size;
            public Guid InterfaceClassGuid;
            public uint Flags;
            public IntPtr Reserved;
        }

        /// <summary>
        /// DEVPROPKEY: a device property is named by its property set (FmtId) and its id in that set (PId).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DevicePropertyKey
        {
            public Guid FmtId;
            public uint PId;
        }

        #endregion Members

        #region Methods

        /// <summary>
        /// Returns a device information set with the devices of classGuid (or of every class with
        /// DIGCF_ALLCLASSES), filtered by enumerator when it is not null.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator = null, IntPtr hwndParent = default, uint flags = 0);

        /// <inheritdoc cref="SetupDiGetClassDevs(ref Guid, string, IntPtr, uint)"/>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr hwndParent, DIGCF flags);

        /// <inheritdoc cref="SetupDiGetClassDevs(ref Guid, string, IntPtr, uint)"/>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr hwndParent, SetupDiGetClassDevsFlags flags);

        /// <summary>
        /// Fills deviceInfoData with the device at memberIndex; returns false past the last device.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, uint memberIndex, ref SpDevInfoData deviceInfoData);

        /// <summary>
        /// Fills deviceInterfaceData with the interface at memberIndex; returns false past the last interface.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid, uint memberIndex, ref SpDeviceInterfaceData deviceInterfaceData);

        /// <summary>
        /// Writes SP_DEVICE_INTERFACE_DETAIL_DATA_W (a size field followed by the UTF-16 device path)
        /// into the caller's buffer. Called with no buffer, it only sets requiredSize and returns false.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, EntryPoint = "SetupDiGetDeviceInterfaceDetailW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref SpDeviceInterfaceData deviceInterfaceData, IntPtr deviceInterfaceDetailData, uint deviceInterfaceDetailDataSize, ref uint requiredSize, ref SpDevInfoData deviceInfoData);

        /// <summary>
        /// Reads one device property into propertyBuffer. The native type (DEVPROPTYPE) is 32 bits
        /// wide and lands in the low half of propertyType. requiredSize is the byte count of the
        /// value; the call fails when it exceeds propertyBufferSize.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, EntryPoint = "SetupDiGetDevicePropertyW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiGetDeviceProperty(IntPtr deviceInfoSet, ref SpDevInfoData deviceInfoData, ref DevicePropertyKey propertyKey, out ulong propertyType, byte[] propertyBuffer, uint propertyBufferSize, out uint requiredSize, uint flags);

        /// <summary>
        /// Frees a device information set returned by SetupDiGetClassDevs.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(SetupApiDllFilePath, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        #endregion Methods
    }
}
