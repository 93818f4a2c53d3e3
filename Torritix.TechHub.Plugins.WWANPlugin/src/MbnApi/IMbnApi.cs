/*
 * Declares the COM interop types of the Mobile Broadband API whose layout and member order must
 * match the native definitions. The connection manager's GetConnections yields connections, and
 * each connection's InterfaceID is passed to IMbnInterfaceManager.GetInterface to obtain an
 * IMbnInterface. That interface's GetInterfaceCapability fills an MBN_INTERFACE_CAPS struct.
 * Because every interface is IUnknown-based, declaration order fixes which vtable slot each call
 * uses.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 1591
#pragma warning disable 108

namespace MbnApi
{
    #region COM类和接口

    [ComImport]
    [Guid("DCBBBAB6-200D-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMbnConnection
    {
        /// <summary>
        /// Occupies the first vtable slot so the InterfaceID getter binds to the second; removing
        /// or reordering it would invoke a different native method.
        /// </summary>
        void Reserved1();

        [DispId(5377)]
        public string InterfaceID
        {
            // The native BSTR is marshalled to a managed string, which WWANUtility hands to
            // GetInterface.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport]
    [Guid("DCBBBAB6-201D-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMbnConnectionManager
    {
        void Reserved1();

        /// <summary>
        /// The SAFEARRAY of IUnknown arrives as an Array of IMbnConnection elements, which
        /// WWANUtility casts to IMbnConnection[].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN, SafeArrayUserDefinedSubType = typeof(IMbnConnection))]
        public Array GetConnections();
    }

    [ComImport]
    [Guid("DCBBBAB6-2001-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMbnInterface
    {
        /// <summary>
        /// Reserved1, Reserved2 and Reserved3 keep the three getters on their native vtable slots,
        /// so they must stay interleaved in this order.
        /// </summary>
        void Reserved1();

        // GetInterfaceCapability
        [MethodImpl(MethodImplOptions.InternalCall)]
        MBN_INTERFACE_CAPS GetInterfaceCapability();

        void Reserved2();

        // GetReadyState
        [MethodImpl(MethodImplOptions.InternalCall)]
        MBN_READY_STATE GetReadyState();

        void Reserved3();

        // GetHomeProvider
        [MethodImpl(MethodImplOptions.InternalCall)]
        MBN_PROVIDER GetHomeProvider();
    }

    [ComImport]
    [Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMbnInterfaceManager
    {
        /// <summary>
        /// The ID is passed as a null-terminated UTF-16 string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMbnInterface GetInterface([In][MarshalAs(UnmanagedType.LPWStr)] string InterfaceID);
    }

    [ComImport]
    [Guid("DCBBBAB6-2003-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IMbnSignal
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public uint GetSignalStrength();
    }

    // Enum
    [Guid("DCBBBAB6-6002-4BBB-AAEE-338E368AF6FA")]
    [TypeIdentifier("dcbbbab6-0001-4bbb-aaee-338e368af6fa", "MbnApi.MBN_CELLULAR_CLASS")]
    public enum MBN_CELLULAR_CLASS : int
    {
        MBN_CELLULAR_CLASS_NONE = 0,
        MBN_CELLULAR_CLASS_GSM = 1,
        MBN_CELLULAR_CLASS_CDMA = 2,
    }

    /// <summary>
    /// Sequential layout with Pack = 8 and this field order must match the native struct, otherwise
    /// later fields read shifted memory.
    /// </summary>
    [Guid("DCBBBAB6-9005-4BBB-AAEE-338E368AF6FA")]
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [TypeIdentifier("dcbbbab6-0001-4bbb-aaee-338e368af6fa", "MbnApi.MBN_PROVIDER")]
    public struct MBN_PROVIDER
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string providerID;
        public uint providerState;

        [MarshalAs(UnmanagedType.BStr)]
        public string providerName;
        public uint dataClass;
    }

    [Guid("DCBBBAB6-6003-4BBB-AAEE-338E368AF6FA")]
    [TypeIdentifier("dcbbbab6-0001-4bbb-aaee-338e368af6fa", "MbnApi.MBN_READY_STATE")]
    public enum MBN_READY_STATE : int
    {
        MBN_READY_STATE_OFF = 0,
        MBN_READY_STATE_INITIALIZED = 1,
        MBN_READY_STATE_SIM_NOT_INSERTED = 2,
        MBN_READY_STATE_BAD_SIM = 3,
        MBN_READY_STATE_FAILURE = 4,
        MBN_READY_STATE_NOT_ACTIVATED = 5,
        MBN_READY_STATE_DEVICE_LOCKED = 6,
        MBN_READY_STATE_DEVICE_BLOCKED = 7,
        MBN_READY_STATE_NO_ESIM_PROFILE = 8,
    }

    [Guid("DCBBBAB6-6012-4BBB-AAEE-338E368AF6FA")]
    [TypeIdentifier("dcbbbab6-0001-4bbb-aaee-338e368af6fa", "MbnApi.MBN_VOICE_CLASS")]
    public enum MBN_VOICE_CLASS : int
    {
        MBN_VOICE_CLASS_NONE = 0,
        MBN_VOICE_CLASS_NO_VOICE = 1,
        MBN_VOICE_CLASS_SEPARATE_VOICE_DATA = 2,
        MBN_VOICE_CLASS_SIMULTANEOUS_VOICE_DATA = 3,
    }

    // Structs
    [Guid("CD1A4B17-BDC9-11DC-A8A8-001321F1405F")]
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [TypeIdentifier("dcbbbab6-0001-4bbb-aaee-338e368af6fa", "MbnApi.MBN_INTERFACE_CAPS")]
    public struct MBN_INTERFACE_CAPS
    {
        /// <summary>
        /// Enum fields marshal as their int values, so casting to MbnCellularClass keeps the native
        /// numbers.
        /// </summary>
        public MBN_CELLULAR_CLASS cellularClass;
        public MBN_VOICE_CLASS voiceClass;
        /// <summary>
        /// A bit field that WWANStaticDataRetriever decodes through its mask table; customDataClass
        /// is copied only when the high (Custom) bit is set.
        /// </summary>
        public uint dataClass;

        [MarshalAs(UnmanagedType.BStr)]
        public string customDataClass;

        public uint gsmBandClass;
        public uint cdmaBandClass;

        [MarshalAs(UnmanagedType.BStr)]
        public string customBandClass;

        public uint smsCaps;
        public uint controlCaps;

        /// <summary>
        /// Parsed as a long for the IMEI; a non-numeric value becomes 0.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string deviceID;

        [MarshalAs(UnmanagedType.BStr)]
        public string manufacturer;

        /// <summary>
        /// An empty model makes the PnP lookup skip the CIM query and fall back to the interface
        /// ID.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string model;

        [MarshalAs(UnmanagedType.BStr)]
        public string firmwareInfo;
    }

    #endregion
}

#pragma warning restore 108
#pragma warning restore 1591
