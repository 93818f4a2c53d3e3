using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// Declarations of the native Wireless LAN API. Close every handle from WlanOpenHandle with
    /// WlanCloseHandle. Release every non-zero buffer these calls return with WlanFreeMemory.
    /// </summary>
    public static class WlanApi
    {
        /// <summary>
        /// clientVersion is one of the WlanClientVersion constants below, and negotiatedVersion
        /// returns the version actually granted. reserved must be IntPtr.Zero. Only a zero result
        /// (ErrorSuccess) means the handle is usable.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Wlanapi.dll")]
        public static extern uint WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle);

        /// <summary>
        /// Call this once for each handle WlanOpenHandle opened; the handle is invalid afterwards.
        /// reserved must be IntPtr.Zero.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Wlanapi.dll")]
        public static extern uint WlanCloseHandle([In] IntPtr clientHandle, IntPtr reserved);

        /// <summary>
        /// For each opcode the API allocates the result itself and sets dataSize in bytes. The
        /// caller owns that buffer and frees it with WlanFreeMemory. WlanIntfOpcodeRadioState
        /// yields a WlanRadioState and WlanIntfOpcodeCurrentConnection yields a
        /// WlanConnectionAttributes, both read with Marshal.PtrToStructure. Pass IntPtr.Zero for
        /// wlanOpcodeValueType when the value type is not needed.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Wlanapi.dll")]
        public static extern uint WlanQueryInterface(
                [In] IntPtr clientHandle,
                [In] ref Guid interfaceGuid,
                WlanIntfOpcode opCode,
                IntPtr reserved,
                out uint dataSize,
                ref IntPtr data,
                IntPtr wlanOpcodeValueType);
        /// <summary>
        /// Accepts only memory handed out by this API. Pointers from any other allocator must not
        /// be passed.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Wlanapi.dll")]
        public static extern void WlanFreeMemory([In] IntPtr memory);

        /// <summary>
        /// interfaceList points to a WlanInterfaceInfoListHeader followed by its entries, and the
        /// whole block is freed with WlanFreeMemory. This import returns int, not uint like the
        /// others, so comparing it with ErrorSuccess needs a cast.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("wlanapi.dll")]
        public static extern int WlanEnumInterfaces([In] IntPtr clientHandle, [In, Out] IntPtr reserved, out IntPtr interfaceList);

        /// <summary>
        /// Status codes to compare with the uint results above. ErrorSuccess is the only success
        /// value.
        /// </summary>
        public const uint ErrorSuccess = 0x000000000;
        public const uint ErrorInvalidState = 0x000001397;
        /// <summary>
        /// Values for clientVersion in WlanOpenHandle. The version negotiated in return may differ
        /// from the one requested.
        /// </summary>
        public const uint WlanClientVersionXpSp2 = 1;
        public const uint WlanClientVersionLongHorn = 2;

        /// <summary>Enumeration of possible auth algorithms to use when connecting to a wi-fi profile</summary>
        public enum Dot11AuthAlgorithm : uint
        {
            /// <summary>
            /// The enum is uint because the IHV range starts at 0x80000000, above int.MaxValue. Any
            /// value from IhvStart to IhvEnd is vendor-defined, so a value read from native memory
            /// need not match a named member.
            /// </summary>
            Dot11AuthAlgo80211Open = 1, // 802.11 Open Authentication
            Dot11AuthAlgo80211SharedKey = 2, // 802.11 Shared Key
            Dot11AuthAlgoWpa = 3, // WPA. IHVs can define the AKM suites they
            // support under the OUI: { 00 50 F2 01 }.
            // This algorithm ID is used for all AKM suites
            // supported under that OUI
            Dot11AuthAlgoWpaPsk = 4, // WPA PSK. IHVs can define the AKM suites they
            // support under the OUI: { 00 50 F2 02 }.
            // This algorithm ID is used for all AKM suites
            // supported under that OUI
            Dot11AuthAlgoWpaNone = 5, // WPA None. IHVs can define the AKM suites they
            // support under the OUI: { 00 50 F2 02 }.
            // This algorithm ID is used for all AKM suites
            // supported under that OUI
            Dot11AuthAlgoRsna = 6, // RSNA. IHVs can define the AKM suites they
            // support under the OUI: { 00 0F AC 01 }.
            // This algorithm ID is used for all AKM suites
            // supported under that OUI
            Dot11AuthAlgoRsnaPsk = 7, // RSNA PSK. IHVs can define the AKM suites they
            // support under the OUI: { 00 0F AC 02 }.
            // This algorithm ID is used for all AKM suites
            // supported under that OUI
            Dot11AuthAlgoIhvStart = 0x80000000, // IHV authentication suites start.
            Dot11AuthAlgoIhvEnd = 0xffffffff // IHV authentication suites end
        }

        /// <summary>Dot11 BSS Type</summary>
        public enum Dot11BssType
        {
            /// <summary>
            /// Numbering starts at 1, so default(Dot11BssType) is 0 and matches no member.
            /// </summary>
            Dot11BSSTypeInfrastructure = 1,
            Dot11BSSTypeIndependent = 2,
            Dot11BSSTypeAny = 3
        }

        /// <summary>For Use with Wlan Profiles embedded Xml</summary>
        public enum Dot11CipherAlgorithm : uint
        {
            /// <summary>
            /// The enum is uint for the same reason as the auth algorithms: the IHV range lies
            /// above int.MaxValue.
            /// </summary>
            Dot11CipherAlgoNone = 0x00, // Null Cipher
            Dot11CipherAlgoWep40 = 0x01, // Wired Equivalent Privacy 40 bit key. IHVs must support
            // this cipher.
            Dot11CipherAlgoTkip = 0x02, // Wi-Fi Protected Access Temporary Key Integrity Protocol.
            // IHVs can choose to support this cipher algorithm
            Dot11CipherAlgoCcmp = 0x04, // IEEE 802.11i Counter Mode with Cipher Block Chaining Message Authentication Code Protocol
            // IHVs can choose to support this cipher algorithm
            Dot11CipherAlgoWep104 = 0x05, // Wired Equivalent Privacy 104 bit key. IHVs can choose to support this cipher.
            Dot11CipherAlgoBip = 0x06, // 802.11w BIP
            /// <summary>
            /// WpaUseGroup and RsnUseGroup share 0x100, so Enum.ToString cannot tell them apart and
            /// a switch can hold only one case for that value.
            /// </summary>
            Dot11CipherAlgoWpaUseGroup = 0x100, // WPA - use the algorithm supported
            // by the multicast/broadcast data cipher.
            // The IHV must advertise the pairs it
            // supports.
            Dot11CipherAlgoRsnUseGroup = 0x100, // RSNA - use the algorithm supported by the
            // multicast/broadcast data cipher. The IHV
            // must advertise the pairs it supports.
            Dot11CipherAlgoWep = 0x101, // Use WEP - key is either 40 or 104 bits.
            Dot11CipherAlgoIhvStart = 0x80000000, // Start of range for IHV-defined algorithms
            Dot11CipherAlgoIhvEnd = 0xffffffff // End of range for IHV-defined algorithms
        }

        /// <summary>
        /// The uint width matches the native enum and holds the IHV range starting at 0x80000000.
        /// </summary>
        public enum Dot11PhyType : uint
        {
            Dot11PhyTypeUnknown = 0, // Unknown PHY
            /// <summary>
            /// Any and Unknown are both 0, so a zero read from native memory may print under either
            /// name.
            /// </summary>
            Dot11PhyTypeAny = Dot11PhyTypeUnknown, // Wildcard PHY used with some marshaling APIs
            Dot11PhyTypeFhss = 1, // Frequency-Hopping Spread Spectrum PHY
            Dot11PhyTypeDsss = 2, // Direct Sequence Spread Spectrum PHY
            Dot11PhyTypeIrbaseband = 3, // Infrared PHY
            Dot11PhyTypeOfdm = 4, // Orthogonal Frequency Division Multiplexing PHY
            Dot11PhyTypeHrdsss = 5, // High-Rate DSSS PHY
            Dot11PhyTypeErp = 6, // Extended Rate PHY Type
            Dot11PhyTypeHt = 7, // High Throughput (HT) PHY Type
            Dot11PhyTypeVht = 8, // Very High Throughput (VHT) PHY Type, since Win8
            Dot11PhyTypeIHVStart = 0x80000000, // First PHY type reserved for IHV PHYs
            Dot11PhyTypeIHV_End = 0xffffffff // Last PHY type reserved for IHV PHYs
        }

        /// <summary>Dot 11 radio status</summary>
        public enum Dot11RadioState : uint
        {
            /// <summary>
            /// The implicit values 0, 1 and 2 follow the native order. Inserting a member would
            /// shift On and Off.
            /// </summary>
            Unknown,
            On,
            Off
        }

        /// <summary>Wraps a string into a struct for use with the WlanClient API</summary>
        public struct Dot11Ssid
        {

            /// <summary>The length of the SSID information</summary>
            public uint SsidLength;

            /// <summary>The SSID of the wi-fi network</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string UcSsid;
        }

        /// <summary>Contains wi-fi network attributes such as the BSS type and signal strength</summary>

        public struct WlanAssociationAttributes
        {
            /// <summary>
            /// Dot11Ssid declares no CharSet, so its 32-character ByValTStr marshals as single
            /// bytes even inside the Unicode WlanConnectionAttributes. SsidLength, not the string
            /// length, tells how many of those bytes form the SSID.
            /// </summary>
            public Dot11Ssid Dot11Ssid;
            public Dot11BssType Dot11BssType;

            /// <summary>Address of the access point</summary>
            public byte Dot11Bssid1;
            /// <summary>
            /// The six single-byte fields lay out the address inline and in order. Dot11Ssid takes
            /// 36 bytes and Dot11BssType 4, so the address fills offsets 40 to 45 and Dot11PhyType
            /// starts at 48 after two padding bytes.
            /// </summary>
            public byte Dot11Bssid2;
            public byte Dot11Bssid3;
            public byte Dot11Bssid4;
            public byte Dot11Bssid5;
            public byte Dot11Bssid6;
            public Dot11PhyType Dot11PhyType;
            public uint Dot11PhyIndex;
            /// <summary>
            /// Signal quality runs from 0 to 100; 0 stands for -100 dBm or weaker and 100 for -50
            /// dBm or stronger.
            /// </summary>
            public uint WlanSignalQuality;
            /// <summary>
            /// Receive and transmit rates are in kbps.
            /// </summary>
            public uint UlRxRate;
            public uint UlTxRate;
        }

        /// <summary>Contains detailed information about a wi-fi connection.</summary>

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanConnectionAttributes
        {
            /// <summary>
            /// The layout must mirror the native connection attributes field for field.
            /// CharSet.Unicode makes ProfileName 256 UTF-16 characters, which is 512 bytes. Nested
            /// structs keep their own CharSet.
            /// </summary>
            public WlanInterfaceState IsState;
            public WlanConnectionMode WlanConnectionMode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;

            public WlanAssociationAttributes WlanAssociationAttributes;
            public WlanSecurityAttributes WlanSecurityAttributes;
        }

        /// <summary>How a wi-fi connection is to be/was made</summary>
        public enum WlanConnectionMode
        {
            /// <summary>A connection is made using a profile. The profile may be temporary or persistent.</summary>
            WlanConnectionModeProfile,
            /// <summary>A temporary (volatile) profile</summary>
            WlanConnectionModeTemporaryProfile,
            /// <summary>A secure discovery</summary>
            WlanConnectionModeDiscoverySecure,
            /// <summary>An unsecure discovery</summary>
            WlanConnectionModeDiscoveryUnsecure,
            /// <summary>Auto connect</summary>
            WlanConnectionModeAuto,
            /// <summary>Invalid</summary>
            WlanConnectionModeInvalid
        }

        /// <summary>Contains information about a wi-fi interface</summary>

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanInterfaceInfo
        {
            /// <summary>
            /// Each entry is 16 + 512 + 4 = 532 bytes. That is the stride when walking the list
            /// after its header.
            /// </summary>
            public Guid InterfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string InterfaceDescription;
            public WlanInterfaceState IsState;
        }

        /// <summary>
        /// The list buffer starts with this 8-byte header, so entry i begins at list + 8 + i * 532.
        /// When NumberOfItems is 0, no entries follow.
        /// </summary>
        public struct WlanInterfaceInfoListHeader
        {
            public uint NumberOfItems;
            public uint Index;
        }

        /// <summary>
        /// This is a count followed by room for 64 PHY entries. Only the first NumberofItems
        /// entries are filled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanRadioState
        {
            public int NumberofItems;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            readonly WlanPhyRadioState[] _phyRadioState;

            public WlanPhyRadioState[] PhyRadioState
            {
                get
                {
                    // Each read allocates a new array holding only the filled entries.
                    // NumberofItems must lie between 0 and 64. On default(WlanRadioState) the
                    // backing array is null and Array.Copy throws, so the value must come from
                    // marshaling.
                    WlanPhyRadioState[] dest = new WlanPhyRadioState[NumberofItems];
                    Array.Copy(_phyRadioState, dest, NumberofItems);
                    return dest;
                }
            }
        }

        /// <summary>
        /// The member order gives the native values 0 to 7 and must stay as it is.
        /// </summary>
        public enum WlanInterfaceState
        {
            WlanInterfaceStateNotReady,
            WlanInterfaceStateConnected,
            WlanInterfaceStateAdHocNetworkFormed,
            WlanInterfaceStateDisconnecting,
            WlanInterfaceStateDisconnected,
            WlanInterfaceStateAssociating,
            WlanInterfaceStateDiscovering,
            WlanInterfaceStateAuthenticating
        }

        /// <summary>
        /// Opcodes fall into groups bounded by the Start and End members. Any value between a
        /// group's bounds belongs to that group.
        /// </summary>
        public enum WlanIntfOpcode : uint
        {
            WlanIntfOpcodeAutoconfStart = 0x000000000,
            WlanIntfOpcodeAutoconfEnabled = 0x000000001,
            WlanIntfOpcodeBackgroundScanEnabled = 0x000000002,
            WlanIntfOpcodeMediaStreamingMode = 0x000000003,
            WlanIntfOpcodeRadioState = 0x000000004,
            WlanIntfOpcodeBssType = 0x000000005,
            WlanIntfOpcodeInterfaceState = 0x000000006,
            WlanIntfOpcodeCurrentConnection = 0x000000007,
            WlanIntfOpcodeChannelNumber = 0x000000008,
            WlanIntfOpcodeSupportedInfrastructureAuthCipherPairs = 0x000000009,
            WlanIntfOpcodeSupportedAdhocAuthCipherPairs = 0x00000000a,
            WlanIntfOpcodeSupportedCountryOrRegionStringList = 0x00000000b,
            WlanIntfOpcodeCurrentOperationMode = 0x00000000c,
            WlanIntfOpcodeSupportedSafeMode = 0x00000000d,
            WlanIntfOpcodeCertifiedSafeMode = 0x00000000e,
            WlanIntfOpcodeHostedNetworkCapable = 0x00000000f,
            WlanIntfOpcodeManagementFrameProtectionCapable = 0x000000010,
            WlanIntfOpcodeAutoconfEnd = 0x0fffffff,
            WlanIntfOpcodeMsmStart = 0x10000100,
            WlanIntfOpcodeStatistics = 0x10000101,
            WlanIntfOpcodeRssi = 0x10000102,
            WlanIntfOpcodeMsmEnd = 0x1fffffff,
            WlanIntfOpcodeSecurityStart = 0x20010000,
            WlanIntfOpcodeSecurityEnd = 0x2fffffff,
            WlanIntfOpcodeIhvStart = 0x30000000,
            WlanIntfOpcodeIhvEnd = 0x3fffffff
        }

        /// <summary>
        /// Software and hardware state are reported separately. A radio turned off by either one is
        /// off.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanPhyRadioState
        {
            public int PhyIndex;
            public Dot11RadioState Dot11SoftwareRadioState;
            public Dot11RadioState Dot11HardwareRadioState;
        }

        /// <summary>Contains attributes of wi-fi security</summary>
        public struct WlanSecurityAttributes
        {
            /// <summary>Whether security is currently enabled</summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool SecurityEnabled;
            /// <summary>Whether 802.1x is currently enabled</summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool OneXEnabled;
            /// <summary>Indicates the 802.11 authentication algorithm for the association</summary>
            public Dot11AuthAlgorithm Dot11AuthAlgorithm;
            /// <summary>The 802.11 cipher algorithm for an association</summary>
            public Dot11CipherAlgorithm Dot11CipherAlgorithm;
        }
    }
}
