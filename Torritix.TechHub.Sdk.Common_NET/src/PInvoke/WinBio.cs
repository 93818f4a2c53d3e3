/*
 * Wraps the native Windows Biometric Framework call that lists biometric units and turns the
 * native array it returns into managed WinBioUnitSchema values. EnumBiometricUnits calls the
 * private import, then passes the pointer and count to MarshalArray. MarshalArray copies each
 * element out and releases the native block through WinBioFree once copying finishes or fails. The
 * nested enums and structs mirror the native layouts, so their field order, sizes and marshaling
 * attributes must match what winbio.dll writes.
 */
namespace PInvoke;

using System;
using System.Runtime.InteropServices;


public static class WinBio
{
    /// <summary>
    /// The array returned through unitSchemaArray is a native allocation owned by the caller and
    /// must be released with WinBioFree, which MarshalArray does.
    /// </summary>
    [DllImport("winbio.dll", EntryPoint = "WinBioEnumBiometricUnits")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern WinBioErrorCode WinBioEnumBiometricUnits(WinBioBiometricType factor,
        out nint unitSchemaArray, out nuint unitCount);


    [DllImport("winbio.dll", EntryPoint = "WinBioFree")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern WinBioErrorCode WinBioFree(nint address);
    
    /// <summary>
    /// Returns null when the native call reports any status other than Ok, or when it hands back a
    /// null array; a non-null array with zero units yields an empty managed array.
    /// </summary>
    public static WinBioUnitSchema[]? EnumBiometricUnits(WinBioBiometricType factor)
    {
        if (WinBioEnumBiometricUnits(factor, out nint unitSchemaArray, out nuint unitCount) != WinBioErrorCode.Ok)
        {
            return null;
        }
        return MarshalArray<WinBioUnitSchema>(unitSchemaArray, (int)unitCount);
    }
    
    /// <summary>
    /// Copies count consecutive elements starting at pointer, advancing by the marshaled size of
    /// each. For an enum, the element type is swapped for its underlying integer type before
    /// reading, and the boxed integer is then unboxed as T. The finally block frees pointer whether
    /// copying succeeds or throws, so pointer must not be used afterwards.
    /// </summary>
    private static T[]? MarshalArray<T>(nint pointer, int count)
    {
        if (pointer == IntPtr.Zero)
        {
            return null;
        }
        
        try
        {
            nint elementPointer = pointer;
            T[] elements = new T[count];
            Type elementType = typeof(T);

            if (elementType.IsEnum)
            {
                elementType = elementType.GetEnumUnderlyingType();
            }
            for (int i = 0; i < count; i++)
            {
                elements[i] = (T)Marshal.PtrToStructure(elementPointer, elementType)!;
                // Stride example: a WinBioUnitSchema marshals as five 4-byte fields, five
                // 256-character UTF-16 buffers of 512 bytes each and an 8-byte version, 2588 bytes
                // in all, so the second unit is read at pointer + 2588.
                elementPointer += Marshal.SizeOf(elementType);
            }

            return elements;
        }
        finally
        {
            WinBioFree(pointer);
        }
    }
    
    /// <summary>
    /// Bit flags, so one unit can report several capabilities at once; for example, Sensor |
    /// Matching gives 3.
    /// </summary>
    [Flags]
    public enum WinBioCapabilitySensor
    {
        Sensor = 1,
        Matching = 2,
        Database = 4,
        Processing = 8,
        Encryption = 16,
        Navigation = 32,
        Indicator = 64
    }
    
    /// <summary>
    /// Backed by uint so HRESULT values with the high bit set fit. Ok, False and MoreData are
    /// success codes and the rest are failures, but EnumBiometricUnits accepts only Ok.
    /// </summary>
    public enum WinBioErrorCode : uint
    {
        Ok = 0x00000000,
        False = 0x00000001,
        AccessDenied = 0x80070005,
        NotImplemented = 0x80004001,
        InvalidArguments = 0x80070057,
        InvalidPointer = 0x80004003,
        InvalidHandle = 0x80070006,
        UnsupportedFactor = 0x80098001,
        InvalidUnit = 0x80098002,
        UnknownID = 0x80098003,
        Canceled = 0x80098004,
        NoMatch = 0x80098005,
        CaptureAborted = 0x80098006,
        EnrollmentInProgress = 0x80098007,
        BadCapture = 0x80098008,
        InvalidControlCode = 0x80098009,
        DataCollectionInProgress = 0x8009800B,
        UnsupportedDataFormat = 0x8009800C,
        UnsupportedDataType = 0x8009800D,
        UnsupportedPurpose = 0x8009800E,
        InvalidDeviceState = 0x8009800F,
        DeviceBusy = 0x80098010,
        DatabaseCantCreate = 0x80098011,
        DatabaseCantOpen = 0x80098012,
        DatabaseCantClose = 0x80098013,
        DatabaseCantErase = 0x80098014,
        DatabaseCantFind = 0x80098015,
        DatabaseAlreadyExists = 0x80098016,
        DatabaseFull = 0x80098018,
        DatabaseLocked = 0x80098019,
        DatabaseCorrupted = 0x8009801A,
        DatabaseNoSuchRecord = 0x8009801B,
        DuplicateEnrollment = 0x8009801C,
        DatabaseReadError = 0x8009801D,
        DatabaseWriteError = 0x8009801E,
        DatabaseNoResults = 0x8009801F,
        DatabaseNoMoreRecords = 0x80098020,
        DatabaseEof = 0x80098021,
        DatabaseBadIndexVector = 0x80098022,
        IncorrectBsp = 0x80098024,
        IncorrectSensorPool = 0x80098025,
        NoCaptureData = 0x80098026,
        InvalidSensorMode = 0x80098027,
        LockViolation = 0x8009802A,
        DuplicateTemplate = 0x8009802B,
        InvalidOperation = 0x8009802C,
        SessionBusy = 0x8009802D,
        CredProvDisabled = 0x80098030,
        CredProvNoCredential = 0x80098031,
        Disabled = 0x80098032,
        ConfigurationFailure = 0x80098033,
        SensorUnavailable = 0x80098034,
        SasEnabled = 0x80098035,
        DeviceFailure = 0x80098036,
        FastUserSwitchDisabled = 0x80098037,
        NotActiveConsole = 0x80098038,
        EventMonitorActive = 0x80098039,
        InvalidPropertyType = 0x8009803A,
        InvalidPropertyID = 0x8009803B,
        UnsupportedProperty = 0x8009803C,
        AdapterIntegrityFailure = 0x8009803D,
        MoreData = 0x00090001
    }
    
    [StructLayout(LayoutKind.Sequential)]
    public struct WinBioVersion
    {
        public int MajorVersion;

        public int MinorVersion;

        /// <summary>
        /// Formats as major.minor; for example, 1 and 2 give "1.2".
        /// </summary>
        public override string ToString()
        {
            return $"{MajorVersion}.{MinorVersion}";
        }
    }

    public enum WinBioPoolType
    {
        Unknown = 0,
        System = 1,
        Private = 2,
        Unassigned = 3
    }

    public enum WinBioSensorSubType
    {
        Unknown,
        FpSwipe,
        FpTouch
    };

    /// <summary>
    /// With a sequential Unicode layout, each ByValTStr field is an inline buffer of 256 UTF-16
    /// characters, which the marshaler reads up to its first null character.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WinBioUnitSchema
    {
        public int UnitId;
        public WinBioPoolType PoolType;
        public WinBioBiometricType BiometricFactor;
        public WinBioSensorSubType SensorSubType;
        public WinBioCapabilitySensor Capabilities;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DeviceInstanceId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Description;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Manufacturer;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Model;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string SerialNumber;

        public WinBioVersion FirmwareVersion;
    }
    
    /// <summary>
    /// Fingerprint is the only named factor, so it is the only value callers can pass to
    /// EnumBiometricUnits by name.
    /// </summary>
    public enum WinBioBiometricType
    {
        Fingerprint = 8
    }
}
