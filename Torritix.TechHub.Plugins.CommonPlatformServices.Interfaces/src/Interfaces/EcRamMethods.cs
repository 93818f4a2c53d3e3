/*
 * Names the embedded-controller RAM reads a caller can ask for. The first group carries explicit
 * codes 0x01 to 0x14. The members after ReturnVersion have no explicit value, so C# numbers them
 * on from there: GetCurrent is 0x15, GetCycleCount is 0x16, and so on down the list. Inserting,
 * removing or reordering a member in that second group shifts the number of every member after it.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

public enum EcRamMethods
{
    BatteryChemistryValue = 0x01,
    BatteryCurrent = 0x02,
    BatteryCycleCount = 0x03,
    BatteryDesignCapacity = 0x04,
    BatteryDesignVoltage = 0x05,
    BatteryePPID = 0x06,
    BatteryFullChargeCapacity = 0x07,
    BatteryManufactureAceess = 0x08,
    BatteryManufactureName = 0x09,
    BatteryManufactureDate = 0x0A,
    BatteryRelativeStateOfCharge = 0x0B,
    BatterySerialNumber = 0x0C,
    BatteryVoltage = 0x0D,
    BatteryTemperature = 0x0E,
    BatteryeRawAnalytics = 0x0F,
    BatteryeRawAnalyticsABlock = 0x10,
    BatteryeRawAnalyticsStart = 0x11,
    FanSensorInformation = 0x12,
    ThermalSensorInformation = 0x13,
    /// <summary>
    /// ReturnVersion holds the last explicit code; the implicit numbering of the next member starts
    /// at 0x15.
    /// </summary>
    ReturnVersion = 0x14,

    /// <summary>
    /// Called by name: EcRamAccess invokes the WMI method that bears the member's name.
    /// </summary>
    GetCurrent,
    GetCycleCount,
    GetDesignCapacity,
    GetDesignVoltage,
    GetDeviceChemistry,
    GetEppid,
    GetFullChargedCapacity,
    GetManufactureDate,
    GetManufacturerAccess,
    GetManufacturerName,
    GetSerialNumber,
    GetStateOfCharge,
    GetTemperature,
    GetVoltage,
    GetBatteryRawAnalytics,
    GetBatteryRawAnalyticsByBlock,
    GetBatteryRawAnalyticsSize,
    TechHubGetFanData,
    TechHubGetThermistorData,
    ExecAThermalFanRead,
    ExecBThermalFanRead,
    ExecCThermalFanRead,
    ExecDThermalFanRead,
    ExecEThermalFanRead,
    ExecFThermalFanRead,
    ExecGThermalFanRead,
    ExecHThermalFanRead,
    ExecIThermalFanRead,
    ExecJThermalFanRead,
    ExecKThermalFanRead,
    ExecLThermalFanRead,
    ExecMThermalFanRead,
    ExecNThermalFanRead,
    ExecQTestThermalFan,
    ExecRTestThermalFan,
    ExecT,
    ExecUTestCPUBWAsymmetric,
    ExecVTestSOCBWAsymmetric,
    ExecYGetPSysPSUSmpsDpmThrl
}
