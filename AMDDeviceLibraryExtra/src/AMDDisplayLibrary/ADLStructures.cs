/*
 * Declares the plain data types and enums used to describe a display adapter's overclocking
 * ranges, performance levels, clock and sensor readings, fan control, thermal controllers and call
 * results. No type here has methods. Larger structs are built from smaller ones: capability
 * structs group several ADLODNParameterRange values, performance-level structs hold arrays of
 * nested level structs, and ADLPMLogDataOutput holds ADLSingleSensorData entries tagged with an
 * ADLSensorType. Sequential layout pins field order, so reordering, inserting or removing fields
 * changes each struct's marshalled memory image.
 */
using System;
using System.Runtime.InteropServices;

namespace AMDDisplayLibrary
{
  /// <summary>
  /// Sequential layout keeps fields in declared order when marshalled, so this field order is part
  /// of the struct's contract.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNCapabilities
  {
    public int maximumNumberOfPerformanceLevels;
    public ADLODNParameterRange engineClockRange;
    public ADLODNParameterRange memoryClockRange;
    public ADLODNParameterRange vddcRange;
    public ADLODNParameterRange power;
    public ADLODNParameterRange powerTuneTemperature;
    public ADLODNParameterRange fanTemperature;
    public ADLODNParameterRange fanSpeed;
    public ADLODNParameterRange minimumPerformanceClock;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNCapabilitiesX2
  {
    public int maximumNumberOfPerformanceLevels;
    /// <summary>
    /// This extra field sits between the count and the ranges, shifting every later field, so
    /// ADLODNCapabilities and ADLODNCapabilitiesX2 cannot be swapped for one another.
    /// </summary>
    public ADLODNFeatureControl flag;
    public ADLODNParameterRange engineClockRange;
    public ADLODNParameterRange memoryClockRange;
    public ADLODNParameterRange vddcRange;
    public ADLODNParameterRange power;
    public ADLODNParameterRange powerTuneTemperature;
    public ADLODNParameterRange fanTemperature;
    public ADLODNParameterRange fanSpeed;
    public ADLODNParameterRange minimumPerformanceClock;
    public ADLODNParameterRange throttleNotificaion;
    public ADLODNParameterRange autoSystemClock;
  }

  public enum ADLODNControlType
  {
    Current,
    Default,
    Auto,
    Manual,
    /// <summary>
    /// Alias with the same value as Auto (2), so both names compare equal, and ToString on value 2
    /// may return either name.
    /// </summary>
    ADL_ODN_CONTROL_TYPE_AUTO = Auto,
  }

  /// <summary>
  /// Powers of two let masks combine, e.g. Clock | Vddc gives 3.
  /// </summary>
  [Flags]
  public enum ADLODNDPMMaskType
  {
    Clock = 1,
    Vddc = 2,
    Mask = 4
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNFanControl
  {
    public ADLODNControlType mode;
    public ADLODNFeatureControl fanControlMode;
    public int currentFanSpeedMode;
    public int currentFanSpeed;
    public int targetFanSpeed;
    public int targetTemperature;
    public int minPerformanceClock;
    public int minFanLimit;
  }

  [Flags]
  public enum ADLODNFeatureControl
  {
    SclkDpm = 1,
    MclkDpm = 2,
    SclkVdd = 4,
    MclkVdd = 8,
    FanSpeedMin = 16,
    FanSpeedTarget = 32,
    AcousticLimitSclk = 64,
    TemperatureFanMax = 128,
    TemperatureSystem = 256,
    PowerLimit = 512,
    SclkAutoLimit = 1024,
    MclkAutoLimit = 2048,
    SclkDpmMaskEnable = 4096,
    MclkDpmMaskEnable = 8192,
    MclkUnderclockEnable = 16384,
    SclkDpmThrottleNotify = 32768,
    PowerUtilization = 65536,
    PerfTuningSlider = 131072,
    /// <summary>
    /// The only member with the top bit set, so in this int-backed enum it is negative, and any
    /// combination containing it is too: RemoveWattmanPage | SclkDpm is -2147483647.
    /// </summary>
    RemoveWattmanPage = -2147483648, // 0x80000000
    /// <summary>
    /// These aliases reuse the values 16 and 32, so testing for them is identical to testing
    /// FanSpeedMin or FanSpeedTarget.
    /// </summary>
    ADL_OD_FANSPEED_PERCENT_SUPPORTED = FanSpeedMin,
    ADL_OD_FANSPEED_RPM_SUPPORTED = FanSpeedTarget,
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNParameterRange
  {
    public int min;
    public int max;
    public int step;
    /// <summary>
    /// The @ prefix is needed because default is a C# keyword.
    /// </summary>
    public int @default;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNPerformanceLevels
  {
    public ADLODNControlType mode;
    /// <summary>
    /// A managed array reference whose length is set by whoever fills the struct; in a
    /// default-initialised struct it is null.
    /// </summary>
    public ADLODNPerformanceLevels.ADLODNPerformanceLevel[] levels;

    public struct ADLODNPerformanceLevel
    {
      public int clock;
      public int vddc;
      public bool enabled;
    }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNPerformanceLevelsX2
  {
    public ADLODNControlType mode;
    public ADLODNPerformanceLevelsX2.ADLODNPerformanceLevelX2[] levels;

    public struct ADLODNPerformanceLevelX2
    {
      public int clock;
      public int vddc;
      public bool enabled;
      /// <summary>
      /// Holds ADLODNDPMMaskType bits, the one field that distinguishes this level from the non-X2
      /// version.
      /// </summary>
      public ADLODNDPMMaskType control;
    }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODNPerformanceStatus
  {
    public int coreClock;
    public int memoryClock;
    public int dcefClock;
    public int gfxClock;
    public int uvdClock;
    public int vceClock;
    public int gpuActivityPercent;
    public int currentCorePerformanceLevel;
    public int currentMemoryPerformanceLevel;
    public int currentDCEFPerformanceLevel;
    public int currentGFXPerformanceLevel;
    public int uvdPerformanceLevel;
    public int vcePerformanceLevel;
    public int currentBusSpeed;
    public int currentBusLanes;
    public int maximumBusLanes;
    public int vddc;
    public int vddci;
  }

  /// <summary>
  /// Unlike ADLODNParameterRange this has no default field, so the two range types differ in size
  /// and are not interchangeable.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODParameterRange
  {
    public int min;
    public int max;
    public int step;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLODParameters
  {
    public int numberOfPerformanceLevels;
    public bool activityReportingSupported;
    public bool discretePerformanceLevels;
    public ADLODParameterRange engineClock;
    public ADLODParameterRange memoryClock;
    public ADLODParameterRange vddc;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLPMActivity
  {
    public int engineClock;
    public int memoryClock;
    public int vddc;
    public int activityPercent;
    public int currentPerformanceLevel;
    public int currentBusSpeed;
    public int currentBusLanes;
    public int maximumBusLanes;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLPMLogDataOutput
  {
    public ADLSingleSensorData[] sensors;
  }

  /// <summary>
  /// Success codes are zero or positive and errors negative, but WarningNoData is also negative
  /// (-100), so a simple result &gt;= 0 check counts it as a failure.
  /// </summary>
  public enum ADLResults
  {
    Ok = 0,
    OkWarning = 1,
    OkModeChange = 2,
    OkRestart = 3,
    OkWait = 4,
    Error = -1, // 0xFFFFFFFF
    ErrorNotInit = -2, // 0xFFFFFFFE
    ErrorInvalidParam = -3, // 0xFFFFFFFD
    ErrorInvalidParamSize = -4, // 0xFFFFFFFC
    ErrorInvalidADLIndex = -5, // 0xFFFFFFFB
    ErrorInvalidControllerIndex = -6, // 0xFFFFFFFA
    ErrorInvalidDisplayIndex = -7, // 0xFFFFFFF9
    ErrorNotSupported = -8, // 0xFFFFFFF8
    ErrorNullPointer = -9, // 0xFFFFFFF7
    ErrorDisabledAdapter = -10, // 0xFFFFFFF6
    ErrorInvalidCallback = -11, // 0xFFFFFFF5
    ErrorResourceConflict = -12, // 0xFFFFFFF4
    ErrorSetIncomplete = -20, // 0xFFFFFFEC
    ErrorNoXDsiplay = -21, // 0xFFFFFFEB
    WarningNoData = -100, // 0xFFFFFF9C
    /// <summary>
    /// Alias for Ok, value 0.
    /// </summary>
    ADL_OK = Ok,
  }

  public enum ADLSensorType
  {
    /// <summary>
    /// Zero is also the value an unset ADLSingleSensorData.type holds.
    /// </summary>
    MaxTypes = 0,
    ClkGfxclk = 1,
    ClkMemclk = 2,
    ClkSocclk = 3,
    ClkUvdclk1 = 4,
    ClkUvdclk2 = 5,
    ClkVceclk = 6,
    ClkVcnclk = 7,
    TemperatureEdge = 8,
    TemperatureMem = 9,
    TemperatureVrvddc = 10, // 0x0000000A
    TemperatureVrmvdd = 11, // 0x0000000B
    TemperatureLiquid = 12, // 0x0000000C
    TemperaturePlx = 13, // 0x0000000D
    FanRpm = 14, // 0x0000000E
    FanPercentage = 15, // 0x0000000F
    SocVoltage = 16, // 0x00000010
    SocPower = 17, // 0x00000011
    SocCurrent = 18, // 0x00000012
    InfoActivityGfx = 19, // 0x00000013
    InfoActivityMem = 20, // 0x00000014
    GfxVoltage = 21, // 0x00000015
    MemVoltage = 22, // 0x00000016
    AsicPower = 23, // 0x00000017
    TemperatureVrsoc = 24, // 0x00000018
    TemperatureVrmvdd0 = 25, // 0x00000019
    TemperatureVrmvdd1 = 26, // 0x0000001A
    TemperatureHotspot = 27, // 0x0000001B
    /// <summary>
    /// These aliases share the values of the members they name, so they add no new sensor types.
    /// </summary>
    PMLOG_CLK_GFXCLK = ClkGfxclk,
    PMLOG_CLK_MEMCLK = ClkMemclk,
    PMLOG_TEMPERATURE_EDGE = TemperatureEdge,
    PMLOG_FAN_RPM = FanRpm,
    PMLOG_FAN_PERCENTAGE = FanPercentage,
    PMLOG_INFO_ACTIVITY_GFX = InfoActivityGfx,
    PMLOG_GFX_VOLTAGE = GfxVoltage,
    PMLOG_ASIC_POWER = AsicPower,
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLSingleSensorData
  {
    public ADLSensorType type;
    public bool supported;
    public int value;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLTemperature
  {
    public int temperature;
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct ADLThermalControllerInfo
  {
    public ThermalFlag flags;
    public ThermalDomain thermalDomain;
    public int domainIndex;
  }

  [Flags]
  public enum ASICType
  {
    /// <summary>
    /// Because Undefined is zero, HasFlag(ASICType.Undefined) returns true for every value.
    /// </summary>
    Undefined = 0,
    Discrete = 1,
    Integrated = 2,
    FireGL = 4,
    FireMV = 8,
    XGP = 16, // 0x00000010
    Fusion = 32, // 0x00000020
    FireStream = 64, // 0x00000040
    Embedded = 128, // 0x00000080
    /// <summary>
    /// Alias for Discrete, value 1.
    /// </summary>
    DISCRETE = Discrete,
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct AdapterInfo
  {
    public int adapterIndex;
    /// <summary>
    /// String fields default to null in an unfilled struct.
    /// </summary>
    public string deviceId;
    public int busNumber;
    public int deviceNumber;
    public int functionNumber;
    public int vendorId;
    public string adapterName;
    public string displayName;
    public bool present;
    public bool exist;
    public string driverPath;
    public string driverPathExt;
    public string pnpString;
    public int osDisplayIndex;
  }

  /// <summary>
  /// Not marked [Flags] and has a single member with value 1.
  /// </summary>
  public enum FanControlFlag
  {
    UserDefinedSpeed = 1,
  }

  public enum FanControlSpeedType
  {
    Percent = 1,
    Rpm = 2,
  }

  /// <summary>
  /// Read and write bits combine, e.g. PercentRead | PercentWrite gives 3.
  /// </summary>
  [Flags]
  public enum FanControlSupport
  {
    PercentRead = 1,
    PercentWrite = 2,
    RpmRead = 4,
    RpmWrite = 8,
  }

  public enum ThermalDomain
  {
    /// <summary>
    /// Implicit values: Other is 0 and Gpu is 1, so an unset thermalDomain reads as Other.
    /// </summary>
    Other,
    Gpu,
  }

  /// <summary>
  /// Values are powers of two but the enum lacks [Flags], so a combined value 3 prints as "3"
  /// rather than a list of names.
  /// </summary>
  public enum ThermalFlag
  {
    Interrupt = 1,
    FanControl = 2,
  }
}
