/*
 * Mirrors native structs, enums and function signatures so the marshaller can exchange data with
 * native code. Every struct uses sequential layout with ANSI strings, and each string field is a
 * fixed 256-byte inline buffer, so field order and types fix the byte layout the native side reads
 * and writes. The delegate types at the end take no context handle, unlike the ADL2 ones.
 * IAdlDelegateResolver turns an entry-point name into an instance of one of these types.
 */
using System;
using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace AmdDisplayLibrary;

/// <summary>
/// Marshals to 1572 bytes: nine 4-byte ints plus six 256-byte strings, with no padding because
/// every offset stays 4-aligned. Inserting, removing or reordering a field shifts every later
/// offset.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLAdapterInfo
{
    public int Size;

    public int AdapterIndex;

    /// <summary>
    /// ByValTStr keeps one byte for the terminating null, so each such string holds at most 255
    /// characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string Udid;

    public int BusNumber;

    public int DriverNumber;

    public int FunctionNumber;

    public int VendorID;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string AdapterName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DisplayName;

    public int Present;

    public int Exist;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DriverPath;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DriverPathExt;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string PnpString;

    public int SystemDisplayIndex;
}

/// <summary>
/// Holds exactly 40 adapters inline, 40 × 1572 = 62880 bytes, and the marshaller converts all 40
/// slots, including unused ones.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLAdapterInfoArray
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public ADLAdapterInfo[] ADLAdapterInfo;
}

/// <summary>
/// Has the same leading fields as ADLAdapterInfo, with InfoMask and InfoValue after the last int,
/// giving 1580 bytes, so the two structs are not interchangeable.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLAdapterInfoX2
{
    public int Size;

    public int AdapterIndex;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string Udid;

    public int BusNumber;

    public int DriverNumber;

    public int FunctionNumber;

    public int VendorID;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string AdapterName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DisplayName;

    public int Present;

    public int Exist;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DriverPath;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DriverPathExt;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string PnpString;

    public int OSDisplayIndex;

    public int InfoMask;

    public int InfoValue;

}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLBiosInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string PartNumber;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string Version;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string Date;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLDisplayID
{
    internal int DisplayLogicalIndex;

    internal int DisplayPhysicalIndex;

    internal int DisplayLogicalAdapterIndex;

    internal int DisplayPhysicalAdapterIndex;
}

/// <summary>
/// DisplayID is embedded by value, so the struct is 16 + 4 + 512 + 20 = 552 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLDisplayInfo
{
    public ADLDisplayID DisplayID;
    public int DisplayControllerIndex;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DisplayName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DisplayManufacturerName;

    public int DisplayType;

    public int DisplayOutputType;

    public int DisplayConnector;

    public int DisplayInfoMask;

    public int DisplayInfoValue;
}

/// <summary>
/// Each value is a single bit, so several can be OR-ed into one int and tested with bitwise AND;
/// for example 1 | 2 = 3 means DisplayConnected and DisplayMapped. Values 8192 to 32768 are not
/// assigned here.
/// </summary>
public enum ADLDisplayInfoMasks
{
    DisplayConnected = 1,
    DisplayMapped = 2,
    NonLocal = 4,
    ForcibleSupported = 8,
    GenLockSupported = 16,
    MultiVpuSupported = 32,
    LdaDisplay = 64,
    ModeTimingOverRidesSupported = 128,
    MannerSupportedSingle = 256,
    MannerSupportedClone = 512,
    MannerSupported2vStretch = 1024,
    MannerSupported2hStretch = 2048,
    MannerSupportedExtended = 4096,
    MannerSupportedNStretch1Gpu = 65536,
    MannerSupportedNStretchNGpu = 131072,
    MannerSupportedReserved2 = 262144,
    MannerSupportedReserved3 = 524288,
    ShowTypeProjector = 1048576
}

/// <summary>
/// The fields are private, so code outside the struct cannot read them; the struct supplies the
/// native layout, with an ADLMode embedded by value.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLDisplayMap
{
    // ReSharper disable once NotAccessedField.Local
    private readonly int DisplayMapIndex;
    // ReSharper disable once NotAccessedField.Local
    private ADLMode DisplayMode;
    // ReSharper disable once NotAccessedField.Local
    private readonly int NumOfDisplayTarget;
    // ReSharper disable once NotAccessedField.Local
    private readonly int FirstDisplayTargetArrayIndex;
    // ReSharper disable once NotAccessedField.Local
    private readonly int DisplayMapMask;
    // ReSharper disable once NotAccessedField.Local
    private readonly int DisplayMapValue;
}

/// <summary>
/// Instances are passed by ref to ADL2_Display_Property_Get_Func, with Size first in the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLDisplayProperty
{
    internal int Size;

    internal int PropertyType;

    internal int ExpansionMode;

    internal int Support;

    internal int Current;

    internal int Default;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLDisplayTarget
{
    // ReSharper disable once NotAccessedField.Local
    private ADLDisplayID DisplayID;
    // ReSharper disable once NotAccessedField.Local
    private readonly int DisplayMapIndex;
    // ReSharper disable once NotAccessedField.Local
    private readonly int DisplayTargetMask;
    // ReSharper disable once NotAccessedField.Local
    private readonly int DisplayTargetValue;
}

/// <summary>
/// Six ints, 24 bytes, passed by ref to ADL_Overdrive5_FanSpeedInfo_Get_Func.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLFanSpeedInfo
{
    public int Size;

    public int Flags;

    public int MinPercent;

    public int MaxPercent;

    public int MinRPM;

    public int MaxRPM;
}

/// <summary>
/// Passed by ref to ADL_Overdrive5_FanSpeed_Get_Func, so values set before the call reach native
/// code and values it writes come back.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLFanSpeedValue
{
    public int Size;

    public int SpeedType;

    public int FanSpeed;

    public int Flags;
}

/// <summary>
/// The 256-byte string sits between two 8-byte longs at offsets 8 to 263, and the second long
/// starts at 264, giving 272 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLMemoryInfo
{
    public long MemorySize;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string MemoryType;

    public long MemoryBandwidth;
}

/// <summary>
/// RefreshRate is a 4-byte float among ten ints, and DisplayID is embedded inline, so the struct is
/// 11 × 4 + 16 = 60 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLMode
{
    // ReSharper disable once NotAccessedField.Local
    private readonly int AdapterIndex;
    // ReSharper disable once NotAccessedField.Local
    private ADLDisplayID DisplayID;
    // ReSharper disable once NotAccessedField.Local
    private readonly int XPos;
    // ReSharper disable once NotAccessedField.Local
    private readonly int YPos;
    // ReSharper disable once NotAccessedField.Local
    private readonly int XRes;
    // ReSharper disable once NotAccessedField.Local
    private readonly int YRes;
    // ReSharper disable once NotAccessedField.Local
    private readonly int ColourDepth;
    // ReSharper disable once NotAccessedField.Local
    private readonly float RefreshRate;
    // ReSharper disable once NotAccessedField.Local
    private readonly int Orientation;
    // ReSharper disable once NotAccessedField.Local
    private readonly int ModeFlag;
    // ReSharper disable once NotAccessedField.Local
    private readonly int ModeMask;
    // ReSharper disable once NotAccessedField.Local
    private readonly int ModeValue;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLOD6FanSpeedInfo
{
    internal int SpeedType;

    internal int FanSpeedPercent;

    internal int FanSpeedRPM;

    internal int ExtValue;

    internal int ExtMask;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLOD6ThermalControllerCaps
{
    public int Capabilities;

    public int FanMinPercent;

    public int FanMaxPercent;

    public int FanMinRPM;

    public int FanMaxRPM;

    public int ExtValue;

    public int ExtMask;
}

/// <summary>
/// Twelve bytes; ADLODParameters embeds three of these by value after its five ints, making it 5 ×
/// 4 + 3 × 12 = 56 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLODParameterRange
{
    public int Min;
    public int Max;
    public int Step;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLODParameters
{
    public int Size;

    public int NumberOfPerformanceLevels;

    public int ActivityReportingSupported;

    public int DiscretePerformanceLevels;

    public int Reserved;

    public ADLODParameterRange EngineClock;

    public ADLODParameterRange MemoryClock;

    public ADLODParameterRange Vddc;
}

/// <summary>
/// Ten ints, 40 bytes, filled through ref by ADL_Overdrive5_CurrentActivity_Get_Func.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLPMActivity
{
    public int Size;

    public int EngineClock;

    public int MemoryClock;

    public int Vddc;

    public int ActivityPercent;

    public int CurrentPerformanceLevel;

    public int CurrentBusSpeed;

    public int CurrentBusLanes;

    public int MaximumBusLanes;

    public int Reserved;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLTemperature
{
    public int Size;

    public int Temperature;
}

/// <summary>
/// Returned through out by ADL_Graphics_Versions_Get_Func; three inline strings take 768 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ADLVersionsInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string DriverVersion;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string CatalystVersion;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string CatalystWebLink;
}

/// <summary>
/// Native code calls this with a byte count and expects a pointer back; it is handed over through
/// both Main_Control_Create delegate types.
/// </summary>
public delegate IntPtr USER_Main_Memory_Alloc_Func(int size);

/// <summary>
/// Non-negative values are success codes and negative ones are errors, so a check for Ok alone
/// treats OkWarning (1) and the other positive codes as failures. Values -13 to -19 are not
/// defined.
/// </summary>
public enum AdlStatus
{
    OkWait = 4,
    OkRestart = 3,
    OkModeChange = 2,
    OkWarning = 1,
    Ok = 0,
    Err = -1,
    ErrNotInit = -2,
    ErrInvalidParam = -3,
    ErrInvalidParamSize = -4,
    ErrInvalidAdlIdx = -5,
    ErrInvalidControllerIdx = -6,
    ErrInvalidDisplayIndex = -7,
    ErrNotSupported = -8,
    ErrNullPointer = -9,
    ErrDisabledAdapter = -10,
    ErrInvalidCallback = -11,
    ErrResourceConflict = -12,
    ErrSetIncomplete = -20,
    ErrNoXdisplay = -21
}

/// <summary>
/// Members take implicit values 0 to 3 in declaration order, so TotalPower is 0, and inserting a
/// member renumbers every member after it.
/// </summary>
public enum ADLODNCurrentPowerType
{
    TotalPower,
    PptPower,
    SocketPower,
    ChipPower
}

/// <summary>
/// Numbering starts at 1, so Memory is 2 and Hotspot is 7; no member has the value 0.
/// </summary>
public enum ADLODNTemperatureType
{
    Core = 1,
    Memory,
    VrmCore,
    VrmMemory,
    Liquid,
    Plx,
    Hotspot
}

/// <summary>
/// Looks up an entry point by name and returns it through out as a delegate of type T; T is
/// restricted to reference types, which the delegate types here satisfy.
/// </summary>
public interface IAdlDelegateResolver
{
    void GetDelegate<T>(string entryPoint, out T newDelegate) where T : class;
}

/// <summary>
/// These delegate types omit the context handle that the ADL2 types take first.
/// </summary>
internal delegate AdlStatus ADL_Adapter_Active_Get_Func(int adapterIndex, ref int status);
/// <summary>
/// The caller supplies an unmanaged buffer pointer with inputSize and converts the contents after
/// the call.
/// </summary>
internal delegate AdlStatus ADL_Adapter_AdapterInfo_Get_Func(IntPtr info, int inputSize);
internal delegate AdlStatus ADL_Adapter_MemoryInfo_Get_Func(int adapterIndex, ref ADLMemoryInfo memoryInfoArray);
internal delegate AdlStatus ADL_Adapter_NumberOfAdapters_Get_Func(ref int numAdapters);
internal delegate AdlStatus ADL_Adapter_VideoBiosInfo_Get_Func(int adapterIndex, ref ADLBiosInfo biosInfoArray);
internal delegate AdlStatus ADL_Display_DisplayInfo_Get_Func(int adapterIndex, ref int numDisplays, out IntPtr displayInfoArray, int forceDetect);
/// <summary>
/// Returns two separate native buffers, display maps and display targets, each with its count in
/// the matching ref int.
/// </summary>
internal delegate AdlStatus ADL_Display_DisplayMapConfig_Get_Func(int adapterIndex, ref int numDisplayMaps, out IntPtr displayMapArray, ref int numDisplayTargets, out IntPtr displayTargetArray, int options);
internal delegate AdlStatus ADL_Graphics_Versions_Get_Func(out ADLVersionsInfo versionsInfoArray);
internal delegate AdlStatus ADL_Main_Control_Create_Func(USER_Main_Memory_Alloc_Func callback, int enumConnectedAdapters);
internal delegate AdlStatus ADL_Main_Control_Destroy_Func();

internal delegate AdlStatus ADL_Overdrive5_CurrentActivity_Get_Func(int iAdapterIndex, ref ADLPMActivity activity);
internal delegate AdlStatus ADL_Overdrive5_FanSpeedInfo_Get_Func(int adapterIndex, int thermalControllerIndex, ref ADLFanSpeedInfo fanSpeedInfo);
internal delegate AdlStatus ADL_Overdrive5_FanSpeed_Get_Func(int adapterIndex, int thermalControllerIndex, ref ADLFanSpeedValue fanSpeedValue);
/// <summary>
/// The out parameter is written without being read, so fields such as Size cannot be set before the
/// call through this signature.
/// </summary>
internal delegate AdlStatus ADL_Overdrive5_ODParameters_Get_Func(int adapterIndex, out ADLODParameters parameters);
internal delegate AdlStatus ADL_Overdrive5_Temperature_Get_Func(int adapterIndex, int thermalControllerIndex, ref ADLTemperature temperature);

internal delegate AdlStatus ADL_Overdrive6_FanSpeed_Get_Func(int adapterIndex, out IntPtr fanSpeedInfoArray);
internal delegate AdlStatus ADL_Overdrive6_Temperature_Get_Func(int adapterIndex, ref int temperature);
internal delegate AdlStatus ADL_Overdrive6_ThermalController_Caps_Func(int adapterIndex, ref ADLOD6ThermalControllerCaps thermalControllerCapsBuffer);
internal delegate AdlStatus ADL_Overdrive_Caps_Func(int adapterIndex, out int supported, out int enabled, out int version);
