using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Security;

namespace PInvoke;

/// <summary>
///     Source: https://source.winehq.org/WineAPI/BluetoothAPIs.html
/// </summary>
public static class GetBluetoothRadioInfo
{
    /// <summary>
    ///     The function returns typed pointer to bluetooth radio <see cref="SafeBluetoothRadioFindHandle" />
    /// </summary>
    /// <param name="pbtfrp"> Search parameters to identify bluetooth radio <see cref="BluetoothFindRadioParams" /></param>
    /// <param name="radio"> Bluetooth radio handle </param>
    /// <returns>
    ///     A SafeBluetoothRadioFindHandle that encapsulates a pointer to the first bluetooth radio
    ///     <remarks>
    ///         <para> To get the next radio pointer use <see cref="BluetoothFindNextRadio" /></para>
    ///         <para> To close the pointer after enumeration use <see cref="BluetoothFindRadioClose" /></para>
    ///     </remarks>
    /// </returns>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("bthprops.cpl")]
    public static extern SafeBluetoothRadioFindHandle BluetoothFindFirstRadio([MarshalAs(UnmanagedType.LPStruct)] BluetoothFindRadioParams pbtfrp,
                                                                              out SafeFileHandle radio);

    /// <summary>
    ///     The function returns Bluetooth radio information <see cref="BluetoothRadioInfo" />
    /// </summary>
    /// <param name="radio">Bluetooth radio handle obtained from <see cref="BluetoothFindFirstRadio" /></param>
    /// <param name="radioInfo"> A structure that receives bluetooth radio information <see cref="BluetoothRadioInfo" /></param>
    /// <returns> ERROR_SUCCESS on success. Otherwise other defined values</returns>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("bthprops.cpl")]
    public static extern uint BluetoothGetRadioInfo(SafeFileHandle radio, ref BluetoothRadioInfo radioInfo);

    /// <summary>
    ///     The function returns a handle to the search for the first Bluetooth device matching the search parameters.
    /// </summary>
    /// <param name="searchParams"> Search parameters to identify bluetooth devices by various characteristics</param>
    /// <param name="deviceInfo"> A structure that receives information about the Bluetooth device </param>
    /// <returns></returns>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("bthprops.cpl",
               SetLastError = true)]
    public static extern IntPtr BluetoothFindFirstDevice(ref BluetoothDeviceSearchParams searchParams, ref BluetoothDeviceInfo deviceInfo);

    /// <summary>
    ///     Used during bluetooth device enumeration, to specify the search criteria.
    ///     Initialize method to be called before passing this structure as an argument since this structure has a size field which
    ///     should be set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,
                  CharSet = CharSet.Unicode)]
    public struct BluetoothDeviceSearchParams
    {
        /// <summary> The size of this structure, in bytes. </summary>
        public uint SearchParamSize;

        /// <summary> This field indicates whether to return already authenticated devices. </summary>
        public bool FReturnAuthenticated;

        /// <summary> This field indicates whether to return devices that have used in the past.</summary>
        public bool FReturnRemembered;

        /// <summary>
        ///     This field indicates whether to return remote devices that advertises OOB capabilities and are currently in
        ///     range.
        /// </summary>
        public bool FReturnUnknown;

        /// <summary>
        ///     This field indicates whether to return Bluetooth devices that are currently connected to the local
        ///     computer.
        /// </summary>
        public bool FReturnConnected;

        /// <summary>
        ///     This field indicates whether to return fresh data.
        ///     When true and if there are no other requests outstanding, the Bluetooth stack issues inquiry within the radio
        ///     associated with the supplied handle.
        /// </summary>
        public bool FIssueInquiry;

        /// <summary>
        ///     The timeout, in seconds, after which the search is terminated and the call to the BluetoothFindFirstDevice or
        ///     BluetoothFindNextDevice function returns. This field is ignored when there are cached inquiry results to be
        ///     returned.
        /// </summary>
        public byte CTimeoutMultiplier;

        /// <summary> A handle to a specific Bluetooth radio to search, or NULL to search all Bluetooth radios. </summary>
        public nint HRadio;

        /// <summary> Initialize structure data </summary>
        public void Initialize()
        {
            // Size must be set before the native call, because the native function checks this
            // field to see which layout it was given.
            SearchParamSize = (uint)Marshal.SizeOf(typeof(BluetoothDeviceSearchParams));
        }
    }

    /// <summary>
    /// Each field is marshalled as an unsigned 16-bit value, to match the native SYSTEMTIME layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SystemTime
    {
        [MarshalAs(UnmanagedType.U2)]
        public short Year;

        [MarshalAs(UnmanagedType.U2)]
        public short Month;

        [MarshalAs(UnmanagedType.U2)]
        public short DayOfWeek;

        [MarshalAs(UnmanagedType.U2)]
        public short Day;

        [MarshalAs(UnmanagedType.U2)]
        public short Hour;

        [MarshalAs(UnmanagedType.U2)]
        public short Minute;

        [MarshalAs(UnmanagedType.U2)]
        public short Second;

        [MarshalAs(UnmanagedType.U2)]
        public short Milliseconds;

        public SystemTime(DateTime dt)
        {
            // Converts to UTC first, so a Local or Unspecified time is shifted before it is split
            // into fields.
            dt = dt.ToUniversalTime();

            Year = (short)dt.Year;
            Month = (short)dt.Month;
            // DayOfWeek counts from Sunday as 0, the same numbering SYSTEMTIME uses.
            DayOfWeek = (short)dt.DayOfWeek;
            Day = (short)dt.Day;
            Hour = (short)dt.Hour;
            Minute = (short)dt.Minute;
            Second = (short)dt.Second;
            // Only milliseconds are kept, and finer ticks are dropped.
            Milliseconds = (short)dt.Millisecond;
        }
    }

    /// <summary>
    ///     This struct is passed as an input in <see cref="BluetoothFindFirstDevice" /> to get the device info.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,
                  CharSet = CharSet.Unicode)]
    public struct BluetoothDeviceInfo
    {
        /// <summary>
        /// Must be filled by Initialize before the struct is passed to a native call.
        /// </summary>
        public uint DeviceInfoSize;
        public ulong Address;
        public uint UlClassofDevice;
        /// <summary>
        /// bool is marshalled as a 4-byte Win32 BOOL by default, which keeps the field offsets in
        /// line with the native struct.
        /// </summary>
        public bool FConnected;
        public bool FRemembered;
        public bool FAuthenticated;
        public SystemTime StLastSeen;
        public SystemTime StLastUsed;

        /// <summary>
        /// A fixed inline buffer of 248 UTF-16 characters. Longer names are cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr,
                   SizeConst = BluetoothRadioInfo.BluetoothMaxNameSize)]
        public string DeviceName;

        /// <summary> Initialize structure data </summary>
        public void Initialize()
        {
            DeviceInfoSize = (uint)Marshal.SizeOf(typeof(BluetoothDeviceInfo));
        }
    }

    /// <summary>
    ///     Searches Bluetooth radios efficiently within a process. Provides a handle to the first Bluetooth
    ///     radio and points data to BluetoothFindRadioParams structure with description of the appropriate radio.
    /// </summary>
    public sealed class SafeBluetoothRadioFindHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The private constructor is used only by the marshaller when the native find call
        /// returns. true means ReleaseHandle runs when the handle is released.
        /// </summary>
        private SafeBluetoothRadioFindHandle() : base(true)
        {
        }

        [SuppressUnmanagedCodeSecurity]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("bthprops.cpl")]
        private static extern bool BluetoothFindRadioClose(nint find);

        protected override bool ReleaseHandle()
        {
            // Called once by the SafeHandle machinery for a handle that is not 0 or -1. Returning
            // false reports that the close failed.
            return BluetoothFindRadioClose(handle);
        }
    }

    /// <summary>
    ///     Search parameters to identify bluetooth radio
    ///     Specify radio search parameters by passing this structure as an argument to the function BluetoothFindFirstRadio
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BluetoothFindRadioParams
    {
        readonly uint _radioParamsSize;

        public BluetoothFindRadioParams()
        {
            // Native code reads this as the size of the struct. The class holds only this single
            // uint field, so the size is 4.
            _radioParamsSize = sizeof(uint);
        }
    }

    /// <summary>
    ///     This struct defines radio characteristics
    /// </summary>
    [StructLayout(LayoutKind.Sequential,
                  CharSet = CharSet.Unicode)]
    public struct BluetoothRadioInfo
    {
        /// <summary>
        /// Shared with BluetoothDeviceInfo.DeviceName, so both name buffers stay the same size.
        /// </summary>
        public const int BluetoothMaxNameSize = 248;
        /// <summary>
        /// Holds the struct size and is not set in this code. Callers must set it to Marshal.SizeOf
        /// before calling BluetoothGetRadioInfo.
        /// </summary>
        public uint RadioInfoSize;
        public ulong Address;

        [MarshalAs(UnmanagedType.ByValTStr,
                   SizeConst = BluetoothMaxNameSize)]
        public string DeviceName;

        public uint UlClassOfDevice;
        public ushort LmpSubversion;
        public ushort Manufacturer;
    }
}
